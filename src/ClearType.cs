/// <summary>
/// クエストのマップ集計のクリア条件(Tm_quest_info_list.clear_type)。
/// Values follow ServerDefine.QUEST_CLEAR_MAP_TOTAL_*: the totals are 0 to 2, the counts kept for
/// the quest (the cache) 3 to 5.
/// </summary>
public enum ClearType
{
	GET			= 0,	// 入手数(累計)
	USE			= 1,	// 使用数(累計)
	SALE		= 2,	// 売却数(累計)
	GET_CACHE	= 3,	// 入手数
	USE_CACHE	= 4,	// 使用数
	SALE_CACHE	= 5,	// 売却数
}
