/// <summary>
/// アイテムテンプレートIDの種類。ID の 20-23 ビットが種類、16-23 ビットが細かい種類(ServerDefine の *_TEMPLATE_ID)
/// </summary>
public enum ItemTemplateType
{
	TYPE_MASK	= 0x00F00000,	// 種類
	SUB_MASK	= 0x00FF0000,	// 細かい種類
	EQUIP		= 0x00200000,	// 武器
	ITEM		= 0x00400000,	// アイテム
	RECIPE		= 0x00C00000,	// レシピ
	MONEY		= 0x00F00000,	// お金(ID そのもの)
}
