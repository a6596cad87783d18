/*
 * Unpacks a tutorial step reply. ClassCode and TutorialCount sit at indices 0 and 1, followed by
 * six record lists at 2 to 7 for units, weapons, items, tickets, money and max values.
 */
using System;
using UnityEngine;

namespace MIRORIA.Net
{
	public class RocTutorialStep : IMsgPack
	{
		public int ClassCode { get;protected set; }
		public int TutorialCount { get;protected set; }
		public RocUnitInfo[] UnitList { get;protected set; }
		public RocWeaponInfo[] WeaponList { get;protected set; }
		public RocItemInfo[] ItemList { get;protected set; }
		public RocTicketInfo[] TicketList { get;protected set; }
		public RocMoneyInfo[] MoneyInfo { get;protected set; }
		public RocMaxInfo[] MaxList { get;protected set; }

		#region IMsgPack implementation

		public void Parse (object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			TutorialCount = Convert.ToInt32(obj[1]);
			// Each list goes through MsgPackHelper.ParseArrayList with its record type. The as
			// cast leaves null for an element that is not an object[].
			this.UnitList = MsgPackHelper.ParseArrayList<RocUnitInfo>(obj[2] as object[]);
			WeaponList = MsgPackHelper.ParseArrayList<RocWeaponInfo>(obj[3] as object[]);
			this.ItemList = MsgPackHelper.ParseArrayList<RocItemInfo>(obj[4] as object[]);
			this.TicketList = MsgPackHelper.ParseArrayList<RocTicketInfo>(obj[5] as object[]);
			MoneyInfo = MsgPackHelper.ParseArrayList<RocMoneyInfo>(obj[6] as object[]);
			MaxList = MsgPackHelper.ParseArrayList<RocMaxInfo>(obj[7] as object[]);
		}

		#endregion
	}
}
