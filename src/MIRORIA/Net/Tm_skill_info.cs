using System;

namespace MIRORIA.Net
{
	public class Tm_skill_info : IMsgPack
	{
		public Tm_skill_info_list[] items;
		
		#region IMsgPack implementation
		public void Parse (object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_skill_info_list>(obj);
		}
		
		#endregion

		/// <summary>
		/// The row of that skill id, or null.
		/// </summary>
		public Tm_skill_info_list GetDataFromSkillID(int skillID)
		{
			return Array.Find(items, (i) => i.skill_id == skillID);
		}
	}

	public class Tm_skill_info_list : IMsgPack
	{
		public int skill_id;
		public int type;
		public int rarity;
		public int value00;
		public int invocation_rate;
		public int event_id;
		public int skill_acquire_money;
		public int skill_acquire_probability;
		public int skill_acquire_probability_max;
		public Tm_skill_info_list () {}
		public void Parse (object[] obj) {
			skill_id = System.Convert.ToInt32 (obj[0]);
			type = System.Convert.ToInt32 (obj[1]);
			rarity = System.Convert.ToInt32 (obj[2]);
			value00 = System.Convert.ToInt32 (obj[3]);
			invocation_rate = System.Convert.ToInt32 (obj[4]);
			event_id = System.Convert.ToInt32 (obj[5]);
			skill_acquire_money = System.Convert.ToInt32 (obj[6]);
			skill_acquire_probability = System.Convert.ToInt32 (obj[7]);
			skill_acquire_probability_max = System.Convert.ToInt32 (obj[8]);
		}

		// The name is the text SKILL_NAME_<skill id, 8 hex digits>, like SKILL_INFO_ for the
		// description.
		public string SkillName
		{
			get { return Localization.Localize("SKILL_NAME_" + skill_id.ToString("x8")); }
		}

		/// <summary>
		/// The name with the level it was invoked at, e.g. "NameLv2"; the plain name for level 0.
		/// </summary>
		public string GetSkillName(int level)
		{
			if (level <= 0) return SkillName;
			return SkillName + "Lv" + level.ToString();
		}

		// The rarity mark, the same sprites as a unit's rarity icon (Rarity1 to Rarity6).
		public string RaritySpriteName
		{
			get { return "Rarity" + (rarity + 1); }
		}

		// A row standing for "no skill" (its effect type is SKILL_TYPE_EFFECT_NONE).
		public bool IsEmpty
		{
			get { return type == (int)ServerDefine.SKILL_TYPE_EFFECT_NONE; }
		}

		// An active skill is invoked by chance during exploration (it has an invocation rate);
		// the others always apply.
		public bool IsActiveSkill
		{
			get { return !IsEmpty && invocation_rate > 0; }
		}

		// An active skill that restores HP.
		public bool IsActiveCureSkill
		{
			get
			{
				if (!IsActiveSkill) return false;
				return type == (int)ServerDefine.SKILL_TYPE_HP_UP_REAL
					|| type == (int)ServerDefine.SKILL_TYPE_HP_UP_RATIO
					|| type == (int)ServerDefine.SKILL_TYPE_HP_UP_REAL_ONLY
					|| type == (int)ServerDefine.SKILL_TYPE_HP_UP_RATIO_ONLY;
			}
		}
	}
}
