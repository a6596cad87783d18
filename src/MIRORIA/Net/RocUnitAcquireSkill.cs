/*
 * Unpacks a skill acquisition reply. ClassCode and Result sit at indices 0 and 1, followed by the
 * item, unit, money, ticket and team lists at 2 to 6.
 */
using System;
using UnityEngine;

namespace MIRORIA.Net
{
	public class RocUnitAcquireSkill : IMsgPack
	{
		public int ClassCode { get;protected set; }
		public int Result { get;protected set; }
		public RocItemInfo[] ItemList { get;protected set; }
		public RocUnitInfo[] UnitList { get;protected set; }
		public RocMoneyInfo[] MoneyInfo { get;protected set; }
		public RocTicketInfo[] TicketList { get;protected set; }
		public RocTeamInfo[] TeamList { get;protected set; }

		#region IMsgPack implementation

		public void Parse (object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			Result = Convert.ToInt32(obj[1]);
			// Item records precede unit records here, the reverse of RocTutorialStep, so the two
			// readers use different index layouts.
			this.ItemList = MsgPackHelper.ParseArrayList<RocItemInfo>(obj[2] as object[]);
			this.UnitList = MsgPackHelper.ParseArrayList<RocUnitInfo>(obj[3] as object[]);
			MoneyInfo = MsgPackHelper.ParseArrayList<RocMoneyInfo>(obj[4] as object[]);
			this.TicketList = MsgPackHelper.ParseArrayList<RocTicketInfo>(obj[5] as object[]);
			this.TeamList = MsgPackHelper.ParseArrayList<RocTeamInfo>(obj[6] as object[]);
		}

		#endregion
	}
}
