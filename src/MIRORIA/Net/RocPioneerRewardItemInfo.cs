/*
 * Holds one reward bundle: added items, money, units, unit experience and base openings, each
 * parsed from its own sub-array by MsgPackHelper.ParseArrayList. The copy constructor gives a new
 * object its own arrays, so RemoveItems on the copy leaves the source's item array untouched.
 * IsGetFood and IsGetItem scan only the item array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MIRORIA.Net
{
	public class RocPioneerRewardItemInfo : IMsgPack
	{
		public int ClassCode { get; protected set; }
		public RocAddItemInfo[] RocAddItemInfo { get; protected set; }
		public RocMoneyInfo[] RocMoneyInfo { get; protected set; }
		public RocUnitInfo[] UnitList { get; protected set; }
		public RocExpUnitInfo[] RocExpUnitInfo { get; protected set; }
		public RocBaseOpenInfo[] RocBaseOpenInfo { get; protected set; }

		public RocPioneerRewardItemInfo()
		{
		}

		/// <summary>
		/// Copies the five arrays into new arrays of the same length, but ClassCode is not copied
		/// and stays 0. Every source array must be non-null, since its Length is read first.
		/// </summary>
		public RocPioneerRewardItemInfo(RocPioneerRewardItemInfo src)
		{
			RocAddItemInfo = new RocAddItemInfo[src.RocAddItemInfo.Length];
			Array.Copy(src.RocAddItemInfo, RocAddItemInfo, src.RocAddItemInfo.Length);

			RocMoneyInfo = new RocMoneyInfo[src.RocMoneyInfo.Length];
			Array.Copy(src.RocMoneyInfo, RocMoneyInfo, src.RocMoneyInfo.Length);

			UnitList = new RocUnitInfo[src.UnitList.Length];
			Array.Copy(src.UnitList, UnitList, src.UnitList.Length);

			RocExpUnitInfo = new RocExpUnitInfo[src.RocExpUnitInfo.Length];
			Array.Copy(src.RocExpUnitInfo, RocExpUnitInfo, src.RocExpUnitInfo.Length);

			RocBaseOpenInfo = new RocBaseOpenInfo[src.RocBaseOpenInfo.Length];
			Array.Copy(src.RocBaseOpenInfo, RocBaseOpenInfo, src.RocBaseOpenInfo.Length);
		}

		/// <summary>
		/// Builds a new array holding the items whose template id is not in removeIds, keeping
		/// their order. For ids [10, 20, 10] and removeIds [10], only the 20 remains. Duplicate
		/// entries in removeIds have no extra effect.
		/// </summary>
		public void RemoveItems(List<int> removeIds)
		{
			List<RocAddItemInfo> list = new List<RocAddItemInfo>();
			foreach(RocAddItemInfo info in RocAddItemInfo)
			{
				if(removeIds.Contains(info.ItemTemplateId))
				{
					continue;
				}
				list.Add(info);
			}
			RocAddItemInfo = list.ToArray();
		}

		public bool IsGetFood()
		{
			foreach(RocAddItemInfo info in RocAddItemInfo)
			{
				// Masks out all but the third byte of the template id: 0x441234 & 0xFF0000 gives
				// 0x440000 and matches, while 0x451234 gives 0x450000 and does not.
				if((info.ItemTemplateId & 0xFF0000) == 0x440000)
				{
					return true;
				}
			}
			return false;
		}

		public bool IsGetItem(int item_template_id)
		{
			foreach(RocAddItemInfo info in RocAddItemInfo)
			{
				if(info.ItemTemplateId == item_template_id)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Each of indices 1 to 5 is cast with "as object[]", so an element of any other type
		/// reaches ParseArrayList as null.
		/// </summary>
		public void Parse( object[] obj )
		{
			ClassCode       = System.Convert.ToInt32( obj[0] );
			RocAddItemInfo  = MsgPackHelper.ParseArrayList<RocAddItemInfo>(obj[1] as object[]);
			RocMoneyInfo    = MsgPackHelper.ParseArrayList<RocMoneyInfo>(obj[2] as object[]);
			UnitList        = MsgPackHelper.ParseArrayList<RocUnitInfo>(obj[3] as object[]);
			RocExpUnitInfo  = MsgPackHelper.ParseArrayList<RocExpUnitInfo>(obj[4] as object[]);
			RocBaseOpenInfo = MsgPackHelper.ParseArrayList<RocBaseOpenInfo>(obj[5] as object[]);
		}
	}
}
