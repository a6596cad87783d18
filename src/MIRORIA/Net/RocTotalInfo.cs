/*
 * Reads thirty-six consecutive integers into per-player counters. Index 0 is the class code and
 * indices 1 to 35 are the counters in declaration order. From index 4 on, the counters come in
 * sixteen pairs, with the Total form read just before its plain form; for example,
 * StrengthenTotalCount is at 4 and StrengthenCount at 5. Only plain integers appear, so no nested
 * records or helper calls are involved.
 */
using System;
using UnityEngine;

namespace MIRORIA.Net
{
	public class RocTotalInfo : IMsgPack
	{
		public int ClassCode { get;protected set; }
		/// <summary>
		/// LoginCount, LoginTotal and LoginCountCache occupy indices 1 to 3. They do not follow the
		/// total-before-plain pairing used from index 4 on.
		/// </summary>
		public int LoginCount { get;protected set; }
		public int LoginTotal { get;protected set; }
		public int LoginCountCache { get;protected set; }
		public int StrengthenTotalCount { get;protected set; }
		public int StrengthenCount { get;protected set; }
		public int StrengthenItemTotalCount { get;protected set; }
		public int StrengthenItemCount { get;protected set; }
		public int StrengthenTotalMoney { get;protected set; }
		public int StrengthenMoney { get;protected set; }
		public int EvolveTotalCount { get;protected set; }
		public int EvolveCount { get;protected set; }
		public int SaleTotalCount { get;protected set; }
		public int SaleCount { get;protected set; }
		public int SaleItemTotalCount { get;protected set; }
		public int SaleItemCount { get;protected set; }
		public int SaleTotalMoney { get;protected set; }
		public int SaleMoney { get;protected set; }
		public int SkillAcquireTotalCount { get;protected set; }
		public int SkillAcquireCount { get;protected set; }
		public int SkillAcquireTotalMoney { get;protected set; }
		public int SkillAcquireMoney { get;protected set; }
		public int PioneerTotalCount { get;protected set; }
		public int PioneerCount { get;protected set; }
		public int InvitationTotalCount { get;protected set; }
		public int InvitationCount { get;protected set; }
		public int WeaponCreateTotalCount { get;protected set; }
		public int WeaponCreateCount { get;protected set; }
		/// <summary>
		/// The three numbered weapon creation pairs sit at indices 28 to 33. They fall between the
		/// overall weapon creation pair at 26 and 27 and the item pair at 34 and 35.
		/// </summary>
		public int WeaponCreate0TotalCount { get;protected set; }
		public int WeaponCreate0Count { get;protected set; }
		public int WeaponCreate1TotalCount { get;protected set; }
		public int WeaponCreate1Count { get;protected set; }
		public int WeaponCreate2TotalCount { get;protected set; }
		public int WeaponCreate2Count { get;protected set; }
		public int WeaponCreateItemTotalCount { get;protected set; }
		public int WeaponCreateItemCount { get;protected set; }

		#region IMsgPack implementation

		/// <summary>
		/// Reading obj[35] needs at least thirty-six elements. A shorter array throws
		/// IndexOutOfRangeException after the earlier properties have already been assigned,
		/// leaving the object partly filled.
		/// </summary>
		public void Parse (object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			LoginCount = Convert.ToInt32(obj[1]);
			LoginTotal = Convert.ToInt32(obj[2]);
			LoginCountCache = Convert.ToInt32(obj[3]);
			StrengthenTotalCount = Convert.ToInt32(obj[4]);
			StrengthenCount = Convert.ToInt32(obj[5]);
			StrengthenItemTotalCount = Convert.ToInt32(obj[6]);
			StrengthenItemCount = Convert.ToInt32(obj[7]);
			// The money counters are ints, so Convert.ToInt32 throws OverflowException for any
			// incoming value beyond the int range.
			StrengthenTotalMoney = Convert.ToInt32(obj[8]);
			StrengthenMoney = Convert.ToInt32(obj[9]);
			EvolveTotalCount = Convert.ToInt32(obj[10]);
			EvolveCount = Convert.ToInt32(obj[11]);
			SaleTotalCount = Convert.ToInt32(obj[12]);
			SaleCount = Convert.ToInt32(obj[13]);
			SaleItemTotalCount = Convert.ToInt32(obj[14]);
			SaleItemCount = Convert.ToInt32(obj[15]);
			SaleTotalMoney = Convert.ToInt32(obj[16]);
			SaleMoney = Convert.ToInt32(obj[17]);
			SkillAcquireTotalCount = Convert.ToInt32(obj[18]);
			SkillAcquireCount = Convert.ToInt32(obj[19]);
			SkillAcquireTotalMoney = Convert.ToInt32(obj[20]);
			SkillAcquireMoney = Convert.ToInt32(obj[21]);
			PioneerTotalCount = Convert.ToInt32(obj[22]);
			PioneerCount = Convert.ToInt32(obj[23]);
			InvitationTotalCount = Convert.ToInt32(obj[24]);
			InvitationCount = Convert.ToInt32(obj[25]);
			WeaponCreateTotalCount = Convert.ToInt32(obj[26]);
			WeaponCreateCount = Convert.ToInt32(obj[27]);
			WeaponCreate0TotalCount = Convert.ToInt32(obj[28]);
			WeaponCreate0Count = Convert.ToInt32(obj[29]);
			WeaponCreate1TotalCount = Convert.ToInt32(obj[30]);
			WeaponCreate1Count = Convert.ToInt32(obj[31]);
			WeaponCreate2TotalCount = Convert.ToInt32(obj[32]);
			WeaponCreate2Count = Convert.ToInt32(obj[33]);
			WeaponCreateItemTotalCount = Convert.ToInt32(obj[34]);
			WeaponCreateItemCount =  Convert.ToInt32(obj[35]);
		}

		#endregion
	}
}
