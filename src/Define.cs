/// <summary>
/// 定義
/// </summary>
public class Define
{
	/// <summary>
	/// ユニットのステータスに効くスキルの種類(Tm_skill_info_list.type)。
	/// Values are ServerDefine's always-active SKILL_TYPE_*_ALWAYS, the only set with all five
	/// stats. The server defines no leadership type, so LEADER takes the next free numbers and no
	/// skill carries them.
	/// </summary>
	public enum Skill
	{
		HP_REAL			= 48,	// HP +
		HP_RATIO		= 49,	// HP *
		ATK_REAL		= 10,	// 攻撃力 +
		ATK_RATIO		= 11,	// 攻撃力 *
		DEF_REAL		= 12,	// 防御 +
		DEF_RATIO		= 13,	// 防御 *
		SRC_REAL		= 14,	// 探査 +
		SRC_RATIO		= 15,	// 探査 *
		MOV_REAL		= 50,	// 移動 +
		MOV_RATIO		= 51,	// 移動 *
		LEADER_REAL		= 62,	// 統率 +
		LEADER_RATIO	= 63,	// 統率 *
	}
}
