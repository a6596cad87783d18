namespace MIRORIA
{
	/// <summary>
	/// 編成中のチームの合計ステータス。
	/// Each stat is the sum over the members; its ...Add is what the members' open skills add to
	/// it: the flat value plus the ratio in per mille of the stat (e.g. attack 200 with a ratio of
	/// 100 adds 20). The member array is copied, so later changes to the caller's array do not
	/// reach this data.
	/// </summary>
	public class TeamEditData
	{
		public TeamEditData(int teamNumber, OwnUnitData[] member)
		{
			TeamNumber = teamNumber;
			TeamMember = (OwnUnitData[])member.Clone();

			foreach (OwnUnitData unit in TeamMember) {
				if (unit == null) {
					continue;
				}
				MemberCount++;

				LifeMax += unit.LifeMax;
				StaminaMax += unit.StaminaMax;
				Attack += unit.Attack;
				Defense += unit.Defense;
				Move += unit.Move;
				Search += unit.Search;

				LifeMaxAdd += SkillAdd(unit.LifeMax, unit.SkillHPReal, unit.SkillHPRatio);
				StaminaMaxAdd += SkillAdd(unit.StaminaMax, unit.SkillSTReal, unit.SkillSTRatio);
				AttackAdd += SkillAdd(unit.Attack, unit.SkillAtkReal, unit.SkillAtkRatio);
				DefenseAdd += SkillAdd(unit.Defense, unit.SkillDefReal, unit.SkillDefRatio);
				MoveAdd += SkillAdd(unit.Move, unit.SkillMovReal, unit.SkillMovRatio);
				SearchAdd += SkillAdd(unit.Search, unit.SkillSrcReal, unit.SkillSrcRatio);
			}
		}

		public int TeamNumber { get; private set; }
		public OwnUnitData[] TeamMember { get; private set; }
		public int MemberCount { get; private set; }

		public int LifeMax { get; private set; }
		public int StaminaMax { get; private set; }
		public int Attack { get; private set; }
		public int Defense { get; private set; }
		public int Move { get; private set; }
		public int Search { get; private set; }

		public int LifeMaxAdd { get; private set; }
		public int StaminaMaxAdd { get; private set; }
		public int AttackAdd { get; private set; }
		public int DefenseAdd { get; private set; }
		public int MoveAdd { get; private set; }
		public int SearchAdd { get; private set; }

		/// <summary>
		/// おすすめ編成の評価値。OwnUnitData の BP, SP, BALANCE をスキル込みで合計したもの
		/// </summary>
		public int BPRecommend { get { return (LifeMax + LifeMaxAdd) + (Attack + AttackAdd) + (Defense + DefenseAdd); } }
		public int SPRecommend { get { return Search + SearchAdd; } }
		public int BALANCERecommend { get { return BPRecommend + SPRecommend; } }

		static int SkillAdd(int value, int real, int ratio)
		{
			return real + value * ratio / 1000;
		}
	}
}
