/*
 * Unpacks a weapon creation reply. ClassCode, RecipeId and three result counts occupy indices 0 to
 * 4, followed by the weapon and item lists at 5 and 6.
 */
using System;
using UnityEngine;

namespace MIRORIA.Net
{
	public class RocWeaponCreate : IMsgPack
	{
		public int ClassCode { get;protected set; }
		public int RecipeId { get;protected set; }
		public int ResultCount0 { get;protected set; }
		public int ResultCount1 { get;protected set; }
		public int ResultCount2 { get;protected set; }
		public RocWeaponInfo[] WeaponList { get;protected set; }
		public RocItemInfo[] ItemList { get;protected set; }

		#region IMsgPack implementation

		public void Parse (object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			RecipeId = Convert.ToInt32(obj[1]);
			ResultCount0 = Convert.ToInt32(obj[2]);
			ResultCount1 = Convert.ToInt32(obj[3]);
			ResultCount2 = Convert.ToInt32(obj[4]);
			// The weapon list reuses RocWeaponInfo, the same record type that RocWeaponList and
			// RocShopBuy fill.
			WeaponList = MsgPackHelper.ParseArrayList<RocWeaponInfo>(obj[5] as object[]);
			this.ItemList = MsgPackHelper.ParseArrayList<RocItemInfo>(obj[6] as object[]);
		}
		#endregion
	}
}
