/// <summary>
/// アイテムのうち旗(フラッグ)の細かい種類。ServerDefine has no name for it; it takes the first
/// unnamed item range, 0x00450000 (after the tank heal items, 0x00440000).
/// </summary>
public enum ItemTemplateFlagTenContinentType
{
	FLAG_SUB	= 0x00450000,
}
