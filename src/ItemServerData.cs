/// <summary>
/// アイテムのサーバ側の分類
/// </summary>
public class ItemServerData
{
	/// <summary>
	/// アイテム一覧のタブ。Tm_item_info_list.category (ItemData.TabID); Equipment lists the weapons.
	/// </summary>
	public enum ItemCategory
	{
		Food		= 0,	// 食料
		Material	= 1,	// 素材
		Protein		= 2,	// プロテイン
		Equipment	= 4,	// 装備
	}
}
