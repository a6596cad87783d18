/*
 * Holds one guaranteed-pull rule for a gacha, filled by Parse from a ten-entry positional array.
 * Each Is* check reports whether one condition column is set, where zero means that condition is
 * not part of the guarantee. GetNextDecideCount turns the 1-based DecideCount into the number of
 * draws still to go. RocGachaUnitList.GetNextDecide chooses among these records.
 */
using System;

namespace MIRORIA.Net
{
	/// <summary>
	/// ガチャの確定情報。DecideCount回目を引くと、0でない条件を満たすものが確定で出る
	/// </summary>
	public class RocGachaUnitDecideInfo : IMsgPack
	{
		public RocGachaUnitDecideInfo()
		{
		}

		/// <summary>
		/// 確定までの残り回数
		/// </summary>
		public int GetNextDecideCount(int buyCount)
		{
			// Example: DecideCount 10 after 7 draws gives 3. The result is not clamped, so it
			// reaches zero or goes negative once buyCount is at or past DecideCount.
			return DecideCount - buyCount;
		}

		public bool IsEquipment() { return WeaponId != 0; }
		public bool IsLevel() { return Level != 0; }
		public bool IsSkill() { return SkillId != 0; }
		public bool IsSkillRarity() { return SkillRarity != 0; }
		public bool IsStatusType() { return StatusType != 0; }
		public bool IsUnitRarity() { return UnitRarity != 0; }
		public bool IsUnitStatusID() { return UnitStatusId != 0; }

		public int ClassCode { get; protected set; }
		public int GachaId { get; protected set; }
		/// <summary>
		/// 何回目で確定か(1から)
		/// </summary>
		public int DecideCount { get; protected set; }
		public int UnitRarity { get; protected set; }
		public int UnitStatusId { get; protected set; }
		public int StatusType { get; protected set; }
		public int Level { get; protected set; }
		public int SkillId { get; protected set; }
		public int SkillRarity { get; protected set; }
		public int WeaponId { get; protected set; }

		/// <summary>
		/// The index order is the wire order: 0 class code, 1 gacha id, 2 decide count, then the
		/// seven condition columns. An array shorter than ten entries throws
		/// IndexOutOfRangeException.
		/// </summary>
		public void Parse(object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			GachaId = Convert.ToInt32(obj[1]);
			DecideCount = Convert.ToInt32(obj[2]);
			UnitRarity = Convert.ToInt32(obj[3]);
			UnitStatusId = Convert.ToInt32(obj[4]);
			StatusType = Convert.ToInt32(obj[5]);
			Level = Convert.ToInt32(obj[6]);
			SkillId = Convert.ToInt32(obj[7]);
			SkillRarity = Convert.ToInt32(obj[8]);
			WeaponId = Convert.ToInt32(obj[9]);
		}
	}
}
