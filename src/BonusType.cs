/// <summary>
/// その他ボーナス(Tm_other_bonus_list.type)の種類。値は ServerDefine の BONUS_WRITE_* と同じ
/// </summary>
public enum BonusType
{
	GainConnectTwitter	= 1,	// Twitterに投稿
	GainConnectFacebook	= 2,	// Facebookに投稿
	GainConnectLine		= 4,	// LINEに投稿
}
