/*
 * Gathers many unrelated integer code sets into one int-backed enum. The sets are fixed session
 * and invalid-player IDs, maintenance dialog codes, bit-spaced template ID bases, special resource
 * IDs, and many small numbered kinds and states for items, friends, shops, quests, exploration
 * logs, skills, tips, banners and events. No member carries its group in its value, so small
 * numbers such as 0, 1 or 2 are spelled by many names from different sets. Only the code that
 * reads a value knows which set it belongs to. There is no logic here; behaviour comes from how C#
 * treats enums with repeated values.
 */
namespace MIRORIA.Net
{
    /// <summary>
    /// The underlying type is the default int, so every value must fit in a signed 32-bit range.
    /// The largest, MAX_EVENT_POINT (2147480000), does, sitting 3647 below int.MaxValue. C# allows
    /// several names per value, which has three effects. ToString or Enum.GetName on a shared value
    /// such as 0 returns one of its names with no guarantee of which. Enum.IsDefined is true for
    /// any number that any group uses. A switch cannot hold two case labels whose members share a
    /// value. Equality goes by number only, so DLG_APP_UPDATE == ACCOUNT_STATUS_NORMAL is true.
    /// </summary>
    public enum ServerDefine
	{
        //======================================================================
        ADHOC_SESSION_ID		= 1614980235,			//Adhoc向けSessionID
        /// <summary>
        /// Zero is also the first value of most groups below, so a ServerDefine holding 0 equals
        /// PLAYER_INVALID_ID and also DLG_APP_UPDATE, PERSON_DASHING and the other zero members.
        /// default(ServerDefine) is this same 0.
        /// </summary>
        PLAYER_INVALID_ID		= 0,					//無効なID
        /// <summary>
        /// No other member has either session ID value, so each session constant compares equal
        /// only to itself. Neither lines up with the template bit layout further down.
        /// </summary>
        LOGIN_SESSION_ID		= 1796755022,			//Login向けSessionID

        //サーバメンテダイアログイベント
        DLG_APP_UPDATE			= 0,					//[アプリのアップデートが必要です]
        /// <summary>
        /// Dialog codes run 0 to 6 without gaps, so 0 &lt;= code &lt;= NO_DLG_CONTINUE covers every
        /// dialog member. The same numbers also belong to account, friend, team and many other
        /// sets.
        /// </summary>
        DLG_API_UPDATE			= 1,					//[サーバ側のメンテのため、アプリを終了してください]
        DLG_CONTINUE			= 2,					//[サーバ側のメンテが終わりましたので途中から再開してください] 通信回復
        DLG_BOOT				= 3,					//[起動できませんでした。通信状況などをご確認の後、しばらくお待ちください] 起動失敗
        DLG_MAINTENANCE			= 4,					//[メンテナンス中のため起動できません] 一度でも成功してたらこれ出ない
		DLG_TITLE				= 5,					//[メンテナンス中です]
		NO_DLG_CONTINUE			= 6,					//[通信できませんでした。通信状況などをご確認の後、しばらく待ってください] ダイアログなしで通信復活

        // アカウントの状態
        ACCOUNT_STATUS_NORMAL	= 0,					//通常
        /// <summary>
        /// ACCOUNT_STATUS_STOP is 1, the same number as DLG_API_UPDATE and
        /// FRIEND_STATE_SEND_APPLIED, so an account status value means something only when compared
        /// with the two ACCOUNT_STATUS members.
        /// </summary>
        ACCOUNT_STATUS_STOP		= 1,					// アカウント停止

        //======================================================================
        //テンプレートID
		UNIT_TEMPLATE_ID								= 0x00100000,// ユニットテンプレートID
		/// <summary>
		/// Each template base puts a category number from 1 to 14 in bits 20–23 (0x00100000 = 1
		/// &lt;&lt; 20, 0x00E00000 = 14 &lt;&lt; 20) and a sub-kind in bits 16–19. For example,
		/// WEAPON_EVENT_TEMPLATE_ID is 0x00200000 + 0x00010000 = 0x00210000. Every base keeps its
		/// low 16 bits zero, so adding or OR-ing a number below 0x10000 to a base gives the same
		/// result and stays inside that sub-kind's block.
		/// </summary>
		WEAPON_TEMPLATE_ID								= 0x00200000,// 武器テンプレートID
		WEAPON_EVENT_TEMPLATE_ID						= 0x00210000,// イベント武器テンプレートID

		/// <summary>
		/// The event variants of skills, maps, quests and enemies all sit at sub-kind 1 of their
		/// category. Skills, for example, go from 0x00300000 to 0x00310000.
		/// </summary>
		SKILL_TEMPLATE_ID								= 0x00300000,// スキルテンプレートID
        SKILL_EVENT_TEMPLATE_ID                         = 0x00310000,// イベントスキルテンプレートID
		/// <summary>
		/// The item category is split further than the others. Plain items are sub-kind 0,
		/// materials 1 to 3, the heal tank 4, and the forest items 8, 9 and 0xA.
		/// </summary>
		ITEM_TEMPLATE_ID								= 0x00400000,// アイテムテンプレートID
        MATERIAL_TEMPLATE_ID							= 0x00410000,// 素材テンプレートID
        MATERIAL_STRENGTHEN_TEMPLATE_ID					= 0x00420000, //強化素材ID
		MATERIAL_EVOLVE_TEMPLATE_ID						= 0x00430000, //進化素材ID

		TANK_HEAL_TEMPLATE_ID							= 0x00440000, // 回復タンク

		/// <summary>
		/// The three forest item bases share their name stems with USE_ITEM_FOREST_SPEED_UP,
		/// _RARITY_RATIO_CHANGE and _UNIT_RATIO_CHANGE (17, 18, 19). In each pair the sub-kind plus
		/// 9 equals the effect number: 8 + 9 = 17, 0xA + 9 = 19.
		/// </summary>
		FOREST_SPEED_UP_TEMPLATE_ID						= 0x00480000, // 開拓短時間化アイテム
        FOREST_RARITY_RATIO_CHANGE_TEMPLATE_ID          = 0x00490000,// レア度排出率変更アイテム
        FOREST_UNIT_RATIO_CHANGE_TEMPLATE_ID            = 0x004a0000,// 派生種排出率変更アイテム

        /// <summary>
        /// Maps use sub-kinds 0, 1 and 2 for normal, event and dungeon bases, each 0x00010000
        /// apart.
        /// </summary>
        MAP_TEMPLATE_ID									= 0x00500000,// マップテンプレートID
        MAP_EVENT_TEMPLATE_ID							= 0x00510000,// マップイベントテンプレートID
        MAP_DUNGEON_TEMPLATE_ID							= 0x00520000,// ダンジョンテンプレートID

        LANDMARK_TEMPLATE_ID                            = 0x00600000,// ランドマークID

        /// <summary>
        /// Landmark and chapter each have only sub-kind 0 here. PIONEER_CHAPTER_START, _END and
        /// _LOSE further down reuse this chapter category 7 in bits 20–23.
        /// </summary>
        CHAPTER_TEMPLATE_ID								= 0x00700000,// チャプタテンプレートID

        QUEST_TEMPLATE_ID								= 0x00800000,		// クエストテンプレートID
        QUEST_EVENT_TEMPLATE_ID                         = 0x00810000,      // イベントクエストテンプレートID
		/// <summary>
		/// QUEST_GROUP_ID lies inside the quest category at sub-kind 8 (0x00800000 + 0x00080000).
		/// QUEST_GROUP_NORMAL_ID has the identical value, so the two names are interchangeable in
		/// every comparison. The event group follows at sub-kind 9.
		/// </summary>
		QUEST_GROUP_ID									= 0x00880000,// クエストグループID
		QUEST_GROUP_NORMAL_ID							= 0x00880000,// クエストグループ通常ID
        QUEST_GROUP_EVENT_ID                            = 0x00890000,// イベントクエストグループID

        /// <summary>
        /// The general gacha base and the normal gacha base are one value, 0x00900000. Box gacha
        /// takes sub-kind 1.
        /// </summary>
        GACHA_TEMPLATE_ID								= 0x00900000,// ユニットガチャテンプレートID
		NOMAL_GACHA_TEMPLATE_ID							= 0x00900000,// 通常ガチャテンプレートID
		BOX_GACHA_TEMPLATE_ID							= 0x00910000,// ボックスガチャテンプレートID

		/// <summary>
		/// TICKET_TEMPLATE_ID is category 10 (0xA). TICKET_SHOP_ID is a sub-kind of the shop
		/// category 11 (0xB), so the two ticket values do not share a category.
		/// </summary>
		TICKET_TEMPLATE_ID								= 0x00A00000,// チケットテンプレートID
		/// <summary>
		/// SHOP_ITEM_TEMPLATE_ID and PAYMENT_SHOP_ID are both 0x00B00000, so shop sub-kind 0 is the
		/// payment shop. Price, ticket and point shops follow at sub-kinds 1 to 3.
		/// </summary>
		SHOP_ITEM_TEMPLATE_ID							= 0x00B00000,// ショップアイテムテンプレートID
		PAYMENT_SHOP_ID									= 0x00B00000,// 課金ショップID
		PRICE_SHOP_ID									= 0x00B10000,// お金ショップID
		TICKET_SHOP_ID									= 0x00B20000,// チケットショップID
		POINT_SHOP_ID									= 0x00B30000,// ポイントショップID

		/// <summary>
		/// RECIPE_TEMPLATE_ID equals RECIPE_WEAPON_TEMPLATE_ID, the same base-equals-first-sub-kind
		/// pattern as quest groups, gacha and shops. The event weapon recipe is sub-kind 1.
		/// </summary>
		RECIPE_TEMPLATE_ID								= 0x00C00000,		// レシピテンプレートID
		RECIPE_WEAPON_TEMPLATE_ID						= 0x00C00000,		// 武器レシピテンプレートID
		RECIPE_WEAPON_EVENT_TEMPLATE_ID					= 0x00C10000,		// イベント武器レシピテンプレートID

		ENEMY_TEMPLATE_ID								= 0x00D00000,		// 敵テンプレートID
        ENEMY_EVENT_TEMPLATE_ID                         = 0x00D10000,		// イベント敵テンプレートID

        /// <summary>
        /// EVENT_TEMPLATE_ID, category 14 (0xE), is the highest template base. The special IDs
        /// below use category 15 (0xF), so every special ID is numerically above every template
        /// base.
        /// </summary>
        EVENT_TEMPLATE_ID								= 0x00E00000,		// イベントテンプレートID

		//======================================================================
		// 特殊ID

        MONEY_ID										= 0x00F00000,			//0x00F00000 お金ID
        /// <summary>
        /// Special IDs share the 0x00F00000 base but step by 1 instead of by sub-kind, filling
        /// 0x00F00000 to 0x00F00008 inside sub-kind 0 of category 15. FOOD_ITEM_MAX_ID, for
        /// instance, is 0x00F00000 + 7.
        /// </summary>
        FOOD_ID											= 0x00F00001,			//0x00F00001 食料ID
		ITEM_MAX_ID										= 0x00F00002,			//0x00F00002 所持できるアイテム数最大数
		UNIT_MAX_ID										= 0x00F00003,			//0x00F00003 所持できる仲間最大数
		WEAPON_MAX_ID									= 0x00F00004,			//0x00F00004 所持できる武器数最大数
		FRIEND_MAX_ID									= 0x00F00005,			//0x00F00005 最大フレンド数
        FOOD_MAX_ID                                     = 0x00F00006,			//0x00F00006 食料最大数
        FOOD_ITEM_MAX_ID								= 0x00F00007,			//0x00F00007 食料最大数(アイテム含まず)
		FOREST_POINT_ID 								= 0x00F00008,			//0x00F00008 開拓ポイントID

		//======================================================================
		// アイテム使用効果種別
        USE_ITEM_MATERIAL                               = 0, // 素材発見済スキル効果
        /// <summary>
        /// Item effect kinds are consecutive from 0 to 19 with no repeats inside the set, so 0
        /// &lt;= v &lt;= USE_ITEM_FOREST_UNIT_RATIO_CHANGE tests membership.
        /// </summary>
        USE_ITEM_STRENGTHEN_NOMAL						= 1, // 強化
        USE_ITEM_STRENGTHEN_TYPE						= 2, // 特化
        USE_ITEM_STRENGTHEN_LEVEL						= 3, // レベルを上げる
		USE_ITEM_CHANGE_NAME							= 4, // 名前変更
		USE_ITEM_CHANGE_RARITY							= 5, // レア度変更
		USE_ITEM_CHANGE_PERSON							= 6, // 性格変更
		USE_ITEM_NOW_HP_UP								= 7, // 現在HP回復
		USE_ITEM_PARAM_UP								= 8, // 全能力増加(探検時のみ)
        USE_ITEM_MONEY_UP                               = 9, // お金増加(探検時のみ)
        USE_ITEM_EXP_UP                                 = 10, // 経験値増加(探検時のみ)
		/// <summary>
		/// Three flat/ratio pairs follow: 11/12, 13/14 and 15/16. In each pair the flat amount has
		/// the odd value and its per-mille form the next even value.
		/// </summary>
		USE_ITEM_ADD_FOOD								= 11, // 食料増加(探検時のみ)
		USE_ITEM_ADD_FOOD_RATIO							= 12, // 食料増加千分率(探検時のみ)
		USE_ITEM_ADD_PIONEER_GACHA_GET					= 13, // ガチャ確立増加(探検時のみ)
		USE_ITEM_ADD_PIONEER_GACHA_GET_RATIO			= 14, // ガチャ確立増加千分率(探検時のみ)
		USE_ITEM_ADD_SKILL_ACQUIRE						= 15, // スキル発見確立増加ポイント(探検時のみ)
		USE_ITEM_ADD_SKILL_ACQUIRE_RATIO				= 16, // スキル発見確立増加千分率(探検時のみ)
        USE_ITEM_FOREST_SPEED_UP						= 17, // 開拓時間短縮
        USE_ITEM_FOREST_RARITY_RATIO_CHANGE             = 18, // レア度排出率変更
        USE_ITEM_FOREST_UNIT_RATIO_CHANGE               = 19, // 派生種排出率変更

		//======================================================================
		// アイテムカテゴリ
        ITEM_CATEGORY_PIONEER_SCOUT						= 3, // 探索員を呼ぶ

        //======================================================================
        // フレンドの状態
        FRIEND_STATE_INVALID                            = 0,
        /// <summary>
        /// Friend states 0 to 3 overlap the request results FRIEND_OK to FRIEND_WITHDRAWAL (1 to
        /// 3), so FRIEND_STATE_SEND_APPLIED == FRIEND_OK. The two sets can only be told apart by
        /// where a value came from.
        /// </summary>
        FRIEND_STATE_SEND_APPLIED                       = 1,
        FRIEND_STATE_RECV_APPLIED                       = 2,
        FRIEND_STATE_FRIEND                             = 3,

        // フレンド申請の結果
        FRIEND_OK                                       = 1,
        FRIEND_NG                                       = 2,
        FRIEND_WITHDRAWAL                               = 3,

        // OS
        OS_VERSION_IOS                                  = 1,
        /// <summary>
        /// OS codes start at 1, so default(ServerDefine), which is 0, matches no OS member.
        /// </summary>
        OS_VERSION_ANDROID                              = 2,

        // チームの状態
        TEAM_NON                                        = 0,
        /// <summary>
        /// Team states run 0 to 3, with TEAM_NON at 0 sharing its number with every other zero
        /// member.
        /// </summary>
        TEAM_STAND                                      = 1,
        TEAM_PLAY                                       = 2,
        TEAM_WAIT                                       = 3,

        // ショップの種類
        SHOP_TYPE_SHOP                                  = 0,
        /// <summary>
        /// Shop types run 0 to 4. SHOP_TYPE_POINT is 4, while POINT_SHOP_ID uses sub-kind 3, so the
        /// shop-type number and the shop ID sub-kind do not convert into each other directly.
        /// </summary>
        SHOP_TYPE_PIONEER_END                           = 1,
        SHOP_TYPE_STRENGTHEN                            = 2,
        SHOP_TYPE_GACHA                                 = 3,
        SHOP_TYPE_POINT                                 = 4,

        // プレゼントの送り元
        PRESENT_MANAGER                                 = 0,
        /// <summary>
        /// Present sources run 0 to 24 with no gaps or repeats. PRESENT_QUEST_CLEAR_1 is 5 while
        /// PRESENT_QUEST_CLEAR_0 is 21, so numeric order does not follow the name suffix.
        /// </summary>
        PRESENT_OTHER_PLAYER                            = 1,
        PRESENT_INVITE_SUCCESS                          = 2,
        PRESENT_INVITE_START                            = 3,
        PRESENT_PAYMENT_GAIN                            = 4,
        PRESENT_QUEST_CLEAR_1                           = 5,
        PRESENT_GACHA_GET                               = 6,
        PRESENT_NOVICE_BONUS                            = 7,
        PRESENT_LOGIN_BONUS                             = 8,
        PRESENT_RETURN_BONUS                            = 9,
        PRESENT_WRITE_REVIEW                            = 10,
        PRESENT_WRITE_TWITTER                           = 11,
        PRESENT_WRITE_FACEBOOK                          = 12,
        PRESENT_WRITE_LINE                              = 13,
        PRESENT_PRESENT_CODE                            = 14,
        PRESENT_SERIAL_NUMBER                           = 15,
        PRESENT_SET_TWITTER                             = 16,
        PRESENT_SET_FACEBOOK                            = 17,
        PRESENT_SEND_MAIL                               = 18,
        PRESENT_PAYMENT_GET                             = 19,
        PRESENT_PIONEER_QACHA_GET                       = 20,
        PRESENT_QUEST_CLEAR_0                           = 21,
        PRESENT_GACHA_PLUS_GET                          = 22,
        PRESENT_EVENT_BONUS                             = 23,
        PRESENT_FOREST_UNIT                             = 24,

        //======================================================================
        // 仲間の性格
        PERSON_DASHING                                  = 0, // 元気な性格
        PERSON_COOL                                     = 1, // クールな性格
        PERSON_MY_PACE                                  = 2, // マイペースな性格
        PERSON_CRAZY                                    = 3, // クレイジーな性格
        PERSON_FLIP                                     = 4, // へそ曲りな性格
        /// <summary>
        /// PERSON_COUNT_MAX equals the number of personality members above it (0 to 4), so it
        /// serves as an exclusive bound. A loop for p from 0 while p &lt; 5 visits each personality
        /// once.
        /// </summary>
        PERSON_COUNT_MAX                                = 5, // 性格の総数

        //======================================================================
        // ランドマークの種類
        LANDMARK_HUNTING                                = 0,
        /// <summary>
        /// Landmark kinds run 0 to 5. CAVE and ARK match PIONEER_LOG_ANIMATION_TYPE_REACH_CAVE (37)
        /// and _REACH_ARK (38) by name only, not by number.
        /// </summary>
        LANDMARK_VILLAGE                                = 1,
        LANDMARK_RUINS                                  = 2,
        LANDMARK_BATTLE                                 = 3,
        LANDMARK_CAVE                                   = 4, // 洞窟
        LANDMARK_ARK                                    = 5, // 箱舟

        // チャプターイベントタイプ
        CHAPTER_EVENT_TYPE_0                            = 0,
        /// <summary>
        /// Chapter event types are named only by their numbers 0 to 3; nothing in this enum gives
        /// them further meaning.
        /// </summary>
        CHAPTER_EVENT_TYPE_1                            = 1,
        CHAPTER_EVENT_TYPE_2                            = 2,
        CHAPTER_EVENT_TYPE_3                            = 3,

        // プレゼントの状態
        PRESENT_STATE_DELETE                            = 0,
        /// <summary>
        /// Present state DELETE is 0 and GAIN is 1, so a zero-initialised state reads as DELETE.
        /// </summary>
        PRESENT_STATE_GAIN                              = 1,

        // 仲間ショップの種類
        SHOP_UNIT_NOMALR                                = 0,
        /// <summary>
        /// Unit shop kinds run 0 to 3 and are separate from SHOP_TYPE_* and the shop ID sub-kinds,
        /// though the numbers overlap.
        /// </summary>
        SHOP_UNIT_RARE                                  = 1,
        SHOP_UNIT_SALE                                  = 2,
        SHOP_UNIT_LIMIT                                 = 3,

        // 図鑑の種類
        PICTURE_BOOK_TYPE_GET                           = 0,
        PICTURE_BOOK_TYPE_SALE                          = 1,
        PICTURE_BOOK_TYPE_USE                           = 2,
        /// <summary>
        /// Three picture book sets reuse the same numbers. GET, MEET and REACH are all 0; SALE and
        /// WIN are 1; USE and LOSS are 2. A value of 1 therefore equals both SALE and WIN.
        /// </summary>
        PICTURE_BOOK_TYPE_MEET                          = 0,
        PICTURE_BOOK_TYPE_WIN                           = 1,
        PICTURE_BOOK_TYPE_LOSS                          = 2,
        PICTURE_BOOK_TYPE_REACH                         = 0,

        // クエストのクリア条件
        QUEST_CLEAR_MAP_TOTAL_GET_TOTAL                 = 0,
        /// <summary>
        /// Clear conditions 0 to 44 are consecutive. In the three-member groups the plain form is
        /// its _TOTAL form plus 3: MAP_TOTAL_SALE_TOTAL 2 gives MAP_TOTAL_SALE 5,
        /// PICTURE_BOOK_SALE_TOTAL 16 gives 19. In the two-member groups (evolve, pioneer, login)
        /// the step is 1.
        /// </summary>
        QUEST_CLEAR_MAP_TOTAL_USE_TOTAL                 = 1,
        QUEST_CLEAR_MAP_TOTAL_SALE_TOTAL                = 2,
        QUEST_CLEAR_MAP_TOTAL_GET                       = 3,
        QUEST_CLEAR_MAP_TOTAL_USE                       = 4,
        QUEST_CLEAR_MAP_TOTAL_SALE                      = 5,
        QUEST_CLEAR_TICKET_COUNT                        = 6,
        QUEST_CLEAR_TICKET_USE                          = 7,
        QUEST_CLEAR_MONEY_COUNT                         = 8,
        QUEST_CLEAR_MONEY_USE                           = 9,
        QUEST_CLEAR_ITEM_COUNT                          = 10,
        QUEST_CLEAR_ITEM_USE                            = 11,
        QUEST_CLEAR_UNIT_COUNT                          = 12,
        QUEST_CLEAR_UNIT_LV                             = 13,
        QUEST_CLEAR_PICTURE_BOOK_GET_TOTAL              = 14,
        QUEST_CLEAR_PICTURE_BOOK_USE_TOTAL              = 15,
        QUEST_CLEAR_PICTURE_BOOK_SALE_TOTAL             = 16,
        QUEST_CLEAR_PICTURE_BOOK_GET                    = 17,
        QUEST_CLEAR_PICTURE_BOOK_USE                    = 18,
        QUEST_CLEAR_PICTURE_BOOK_SALE                   = 19,
        QUEST_CLEAR_TOTAL_STRENGTHEN_COUNT_TOTAL        = 20,
        QUEST_CLEAR_TOTAL_STRENGTHEN_ITEM_TOTAL         = 21,
        QUEST_CLEAR_TOTAL_STRENGTHEN_MONEY_TOTAL        = 22,
        QUEST_CLEAR_TOTAL_STRENGTHEN_COUNT              = 23,
        QUEST_CLEAR_TOTAL_STRENGTHEN_ITEM               = 24,
        QUEST_CLEAR_TOTAL_STRENGTHEN_MONEY              = 25,
        QUEST_CLEAR_TOTAL_EVOLVE_COUNT_TOTAL            = 26,
        QUEST_CLEAR_TOTAL_EVOLVE_COUNT                  = 27,
        QUEST_CLEAR_TOTAL_SALE_COUNT_TOTAL              = 28,
        QUEST_CLEAR_TOTAL_SALE_ITEM_TOTAL               = 29,
        QUEST_CLEAR_TOTAL_SALE_MONEY_TOTAL              = 30,
        QUEST_CLEAR_TOTAL_SALE_COUNT                    = 31,
        QUEST_CLEAR_TOTAL_SALE_ITEM                     = 32,
        QUEST_CLEAR_TOTAL_SALE_MONEY                    = 33,
        QUEST_CLEAR_PIONEER_COUNT_TOTAL                 = 34,
        QUEST_CLEAR_PIONEER_COUNT                       = 35,
        QUEST_CLEAR_LOGIN_TOTAL                         = 36,
        QUEST_CLEAR_LOGIN                               = 37,
        QUEST_CLEAR_LOGIN_EVERY_DAY                     = 38,
        QUEST_CLEAR_TRIBE_TOTAL_GET_TOTAL               = 39,
        QUEST_CLEAR_TRIBE_TOTAL_EVOLVE_TOTAL            = 40,
        QUEST_CLEAR_TRIBE_TOTAL_SALE_TOTAL              = 41,
        QUEST_CLEAR_TRIBE_TOTAL_GET                     = 42,
        QUEST_CLEAR_TRIBE_TOTAL_EVOLVE                  = 43,
        QUEST_CLEAR_TRIBE_TOTAL_SALE                    = 44,
        /// <summary>
        /// These thirteen members are all 0, the same as QUEST_CLEAR_MAP_TOTAL_GET_TOTAL. Value
        /// comparison cannot tell them apart from that member or from each other, and none of them
        /// can share a switch with it.
        /// </summary>
        QUEST_CLEAR_PRESENT_GET_TOTAL                   = 0,
        QUEST_CLEAR_PRESENT_GET                         = 0,
        QUEST_CLEAR_PRESENT_DELETE_TOTAL                = 0,
        QUEST_CLEAR_PRESENT_DELETE                      = 0,
        QUEST_CLEAR_PAYMENT_COUNT_TOTAL                 = 0,
        QUEST_CLEAR_PAYMENT_ITEM_TOTAL                  = 0,
        QUEST_CLEAR_PAYMENT_TOTAL                       = 0,
        QUEST_CLEAR_PAYMENT_COUNT                       = 0,
        QUEST_CLEAR_PAYMENT_ITEM                        = 0,
        QUEST_CLEAR_PAYMENT                             = 0,
        QUEST_CLEAR_INVITATION_TOTAL                    = 0,
        QUEST_CLEAR_INVITATION                          = 0,
        QUEST_CLEAR_MAP_RATE                            = 0,

        //======================================================================
        // 探索員選択状態
        PIONEER_SELECT_NONE								= 0,
        /// <summary>
        /// PIONEER_SELECT_NONE (0) stands apart from the declined (1) and accepted (2) answers.
        /// </summary>
        PIONEER_SELECT_NO                               = 1, // 辞退した
        PIONEER_SELECT_YES                              = 2, // 受けた

		//======================================================================
		// クエストの状態
		QUEST_STATE_NON									= 0,//なし
		/// <summary>
		/// Here 1 means cleared. In QUEST_CLOSE_TYPE_* further down, 1 means the user cancelled, so
		/// quest state and close type values must not be mixed.
		/// </summary>
		QUEST_STATE_CLOSE								= 1,//クリア済
		QUEST_STATE_OPEN								= 2,//受注可能
		QUEST_STATE_ACCEPT								= 3,//受注した状態

		//======================================================================
		// 探険団チャプター
		PIONEER_CHAPTER_START							= 0x02700000,//探険団開始
        /// <summary>
        /// START, END and LOSE keep CHAPTER_TEMPLATE_ID's 0x00700000 and add 0x02000000, 0x03000000
        /// and 0x04000000. Subtracting CHAPTER_TEMPLATE_ID leaves 2, 3 or 4 in bits 24–27, for
        /// example 0x03700000 − 0x00700000 = 0x03000000 = 3 &lt;&lt; 24.
        /// </summary>
        PIONEER_CHAPTER_END                             = 0x03700000,//探険団終了
        PIONEER_CHAPTER_LOSE                            = 0x04700000,//探険団負け

		//======================================================================
		// マップイベント比較フラグ
		//HP
		PIONEER_MAP_EVENT_COMP_TYPE_HP_GEQ_REAL			= 0,		//HP数値以上
		/// <summary>
		/// In 0 to 17, even values test "at least" (GEQ) and odd ones "at most" (SEQ) for the same
		/// stat. Flipping the lowest bit switches direction: 4 ^ 1 = 5 turns stamina-at-least into
		/// stamina-at-most. REAL compares a raw number and RATIO a percentage; only HP and stamina
		/// have RATIO forms.
		/// </summary>
		PIONEER_MAP_EVENT_COMP_TYPE_HP_SEQ_REAL			= 1,		//HP数値以下
		PIONEER_MAP_EVENT_COMP_TYPE_HP_GEQ_RATIO		= 2,		//HP％以上
		PIONEER_MAP_EVENT_COMP_TYPE_HP_SEQ_RATIO		= 3,		//HP％以下
		//体力
		PIONEER_MAP_EVENT_COMP_TYPE_STAMINA_GEQ_REAL	= 4,		//体力数値以上
		PIONEER_MAP_EVENT_COMP_TYPE_STAMINA_SEQ_REAL	= 5,		//体力数値以下
		PIONEER_MAP_EVENT_COMP_TYPE_STAMINA_GEQ_RATIO	= 6,		//体力％以上
		PIONEER_MAP_EVENT_COMP_TYPE_STAMINA_SEQ_RATIO	= 7,		//体力％以下
		//攻撃
		PIONEER_MAP_EVENT_COMP_TYPE_ATTACK_GEQ_REAL	    = 8,		//攻撃数値以上
		PIONEER_MAP_EVENT_COMP_TYPE_ATTACK_SEQ_REAL	    = 9,		//攻撃数値以下
		//防御
		PIONEER_MAP_EVENT_COMP_TYPE_DEFENSE_GEQ_REAL    = 10,		//防御数値以上
		PIONEER_MAP_EVENT_COMP_TYPE_DEFENSE_SEQ_REAL    = 11,		//防御数値以下
		//探査力
		PIONEER_MAP_EVENT_COMP_TYPE_SEARCH_GEQ_REAL	    = 12,		//探査力数値以上
		PIONEER_MAP_EVENT_COMP_TYPE_SEARCH_SEQ_REAL	    = 13,		//探査力数値以下
		//運
		PIONEER_MAP_EVENT_COMP_TYPE_LUCK_GEQ_REAL	    = 14,		//運数値以上
		PIONEER_MAP_EVENT_COMP_TYPE_LUCK_SEQ_REAL	    = 15,		//運数値以下
		PIONEER_MAP_EVENT_COMP_TYPE_MONEY_GEQ_REAL	    = 16,		//金数値以上
		PIONEER_MAP_EVENT_COMP_TYPE_MONEY_SEQ_REAL	    = 17,		//金数値以下

		/// <summary>
		/// The combined two-stat checks keep the even-at-least, odd-at-most rule. They start at 50,
		/// well clear of the single-stat range 0 to 17.
		/// </summary>
		PIONEER_MAP_EVENT_COMP_TYPE_HP_STAMINA_GEQ_REAL	= 50,		//HP&&体力数値以上
		PIONEER_MAP_EVENT_COMP_TYPE_HP_STAMINA_SEQ_REAL	= 51,		//HP&&体力数値以下
		PIONEER_MAP_EVENT_COMP_TYPE_SEARCH_LUCK_GEQ_REAL= 52,		//探査&&運数値以上
		PIONEER_MAP_EVENT_COMP_TYPE_SEARCH_LUCK_SEQ_REAL= 53,		//探査&&運数値以下

		// マップイベントの発生条件フラグ用
        PIONEER_MAP_EVENT_COMP_TYPE_BATTLE               =  100,    //バトル戦闘
		/// <summary>
		/// Occurrence-condition flags start at 100, above both comparison ranges, so one integer
		/// holding any of these map event flags never collides between the three groups.
		/// </summary>
		PIONEER_MAP_EVENT_COMP_TYPE_HAVE_MATERIAL		=  101,		//素材発見済
		PIONEER_MAP_EVENT_COMP_TYPE_HAVE_TRIBE			=  102,		//派生種発見済
		PIONEER_MAP_EVENT_COMP_TYPE_HAVE_SKILL			=  103,		//スキル発見済
		PIONEER_MAP_EVENT_COMP_TYPE_QUEST_CLEAR			=  104,		//クエストクリア済
		PIONEER_MAP_EVENT_COMP_TYPE_LANDMARK_FIRSTTIME	=  105,		//特定のランドマークに初めて訪れた後

		//======================================================================
		// ログのアニメーション種別
		PIONEER_LOG_ANIMATION_TYPE_WALK					= 0,	// 歩く
		/// <summary>
		/// Log animation kinds run 0 to 38 with no gaps or repeats inside this set.
		/// </summary>
		PIONEER_LOG_ANIMATION_TYPE_MAKE_NOISE			= 1,	// 音を鳴らす
		PIONEER_LOG_ANIMATION_TYPE_DROP					= 2,	// 落とし物
		PIONEER_LOG_ANIMATION_TYPE_WAIT					= 3,	// 何もないとき
		PIONEER_LOG_ANIMATION_TYPE_RETREAT				= 4,	// 撤退
		PIONEER_LOG_ANIMATION_TYPE_END_WAIT				= 5,	// 終了待ち
		PIONEER_LOG_ANIMATION_TYPE_CUTIN				= 6,	// イベント演出時カットイン
		PIONEER_LOG_ANIMATION_TYPE_ENEMY_START			= 7,	// 敵
		PIONEER_LOG_ANIMATION_TYPE_ENEMY_BATTLE			= 8,	// 敵　バトル
		PIONEER_LOG_ANIMATION_TYPE_ENEMY_WIN			= 9,	// 敵　勝利
		PIONEER_LOG_ANIMATION_TYPE_ITEM_FOUND			= 10,	// アイテム発見
		PIONEER_LOG_ANIMATION_TYPE_TANK					= 11,	// タンク発見
		PIONEER_LOG_ANIMATION_TYPE_UNIT_FOUND			= 12,	// 仲間発見
		/// <summary>
		/// The numbered skill effects follow SKILL_EFFECT_n = 13 + n, so _0 is 13, _9 is 22 and _23
		/// is 36. Index n must stay within 0 to 23, or 13 + n lands on REACH_CAVE or beyond.
		/// </summary>
		PIONEER_LOG_ANIMATION_TYPE_SKILL_EFFECT_0		= 13,	//スキル効果
		PIONEER_LOG_ANIMATION_TYPE_SKILL_EFFECT_1		= 14,	//スキル効果
		PIONEER_LOG_ANIMATION_TYPE_SKILL_EFFECT_2		= 15,	//スキル効果
		PIONEER_LOG_ANIMATION_TYPE_SKILL_EFFECT_3		= 16,	//スキル効果
		PIONEER_LOG_ANIMATION_TYPE_SKILL_EFFECT_4		= 17,	//スキル効果
		PIONEER_LOG_ANIMATION_TYPE_SKILL_EFFECT_5		= 18,	//スキル効果
		PIONEER_LOG_ANIMATION_TYPE_SKILL_EFFECT_6		= 19,	//スキル効果
		PIONEER_LOG_ANIMATION_TYPE_SKILL_EFFECT_7		= 20,	//スキル効果
		PIONEER_LOG_ANIMATION_TYPE_SKILL_EFFECT_8		= 21,	//スキル効果
		PIONEER_LOG_ANIMATION_TYPE_SKILL_EFFECT_9		= 22,	//スキル効果
		PIONEER_LOG_ANIMATION_TYPE_SKILL_EFFECT_10		= 23,	//スキル効果
		PIONEER_LOG_ANIMATION_TYPE_SKILL_EFFECT_11		= 24,	//スキル効果
		PIONEER_LOG_ANIMATION_TYPE_SKILL_EFFECT_12		= 25,	//スキル効果
		PIONEER_LOG_ANIMATION_TYPE_SKILL_EFFECT_13		= 26,	//スキル効果
		PIONEER_LOG_ANIMATION_TYPE_SKILL_EFFECT_14		= 27,	//スキル効果
		PIONEER_LOG_ANIMATION_TYPE_SKILL_EFFECT_15		= 28,	//スキル効果
		PIONEER_LOG_ANIMATION_TYPE_SKILL_EFFECT_16		= 29,	//スキル効果
		PIONEER_LOG_ANIMATION_TYPE_SKILL_EFFECT_17		= 30,	//スキル効果
		PIONEER_LOG_ANIMATION_TYPE_SKILL_EFFECT_18		= 31,	//スキル効果
		PIONEER_LOG_ANIMATION_TYPE_SKILL_EFFECT_19		= 32,	//スキル効果
		PIONEER_LOG_ANIMATION_TYPE_SKILL_EFFECT_20		= 33,	//スキル効果
		PIONEER_LOG_ANIMATION_TYPE_SKILL_EFFECT_21		= 34,	//スキル効果
		PIONEER_LOG_ANIMATION_TYPE_SKILL_EFFECT_22		= 35,	//スキル効果
		PIONEER_LOG_ANIMATION_TYPE_SKILL_EFFECT_23		= 36,	//スキル効果
		PIONEER_LOG_ANIMATION_TYPE_REACH_CAVE			= 37,	// 洞窟到達
		PIONEER_LOG_ANIMATION_TYPE_REACH_ARK			= 38,	// 箱舟到達

        //======================================================================
        // 探険キューの種類
        PIONEER_QUEUE_TYPE_NO                           = 0,
        /// <summary>
        /// Queue type 0 is the "no queue" value. The landmark queue, spelled LRANDMARK, is 2.
        /// </summary>
        PIONEER_QUEUE_TYPE_NORMAL                       = 1,
        PIONEER_QUEUE_TYPE_LRANDMARK                    = 2,

        // 戦闘ログの種類
        PIONEER_BATTLE_LOG_TYPE_NORMAL                  = 0,
        /// <summary>
        /// Battle log kinds are NORMAL 0 and TOTAL 1.
        /// </summary>
        PIONEER_BATTLE_LOG_TYPE_TOTAL                   = 1,

        // 戦闘の勝敗
        PIONEER_BATTLE_WINLOSE_TYPE_WIN                 = 0,
        /// <summary>
        /// WIN is 0 and LOSE is 1, so reading this value as a success flag where non-zero means
        /// success gives the opposite result.
        /// </summary>
        PIONEER_BATTLE_WINLOSE_TYPE_LOSE                = 1,

        // ローカル通知
        PIONEER_LOCAL_NOTIFICATION_ID_FINISH            = 0x00010000,
        /// <summary>
        /// Each notification ID is its type shifted left by 16. FINISH is 1 &lt;&lt; 16 =
        /// 0x00010000 and SELECT is 4 &lt;&lt; 16 = 0x00040000, matching
        /// PIONEER_LOCAL_NOTIFICATION_TYPE_FINISH (1) and _SELECT (4).
        /// </summary>
        PIONEER_LOCAL_NOTIFICATION_ID_SELECT            = 0x00040000,
        PIONEER_LOCAL_NOTIFICATION_TYPE_NONE            = 0,
        PIONEER_LOCAL_NOTIFICATION_TYPE_FINISH          = 1,
        PIONEER_LOCAL_NOTIFICATION_TYPE_SELECT          = 4,
        PIONEER_LOCAL_NOTIFICATION_TIME_NONE            = 0,
        /// <summary>
        /// Notification times run 0 to 3, with TIME_NONE at 0.
        /// </summary>
        PIONEER_LOCAL_NOTIFICATION_TIME_MORNING         = 1,
        PIONEER_LOCAL_NOTIFICATION_TIME_NOON            = 2,
        PIONEER_LOCAL_NOTIFICATION_TIME_NIGHT           = 3,

        // ランドマークの表示種別
        PIONEER_LANDMARK_DRAW_TYPE_NONE                 = 0,
        /// <summary>
        /// Landmark draw types run 0 to 8. DRAW_TYPE_ENEMY_WIN here is 7, which differs from the
        /// link draw ENEMY_WIN below.
        /// </summary>
        PIONEER_LANDMARK_DRAW_TYPE_NORMAL               = 1,
        PIONEER_LANDMARK_DRAW_TYPE_OFF_FIRST            = 2,
        PIONEER_LANDMARK_DRAW_TYPE_CLEAR_QUEST          = 3,
        PIONEER_LANDMARK_DRAW_TYPE_REACH_LANDMARK       = 4,
        PIONEER_LANDMARK_DRAW_TYPE_DIVISION             = 5,
        PIONEER_LANDMARK_DRAW_TYPE_OFF_FIRST_NO_HINT    = 6,
        PIONEER_LANDMARK_DRAW_TYPE_ENEMY_WIN            = 7,
        PIONEER_LANDMARK_DRAW_TYPE_LINK                 = 8,

        // ランドマークの敵の表示種別
        PIONEER_LANDMARK_ENEMY_DRAW_TYPE_NONE                   = 0,
        /// <summary>
        /// Enemy draw types run 0 to 4, where the _AFTER_WIN forms (3 and 4) follow their plain
        /// forms ON (1) and ON_ALWAYS (2).
        /// </summary>
        PIONEER_LANDMARK_ENEMY_DRAW_TYPE_ON                     = 1,
        PIONEER_LANDMARK_ENEMY_DRAW_TYPE_ON_ALWAYS              = 2,
        PIONEER_LANDMARK_ENEMY_DRAW_TYPE_ON_AFTER_WIN           = 3,
        PIONEER_LANDMARK_ENEMY_DRAW_TYPE_ON_ALWAYS_AFTER_WIN    = 4,

        // ランドマークの区分
        PIONEER_LANDMARK_DIVISION_TYPE_NONE             = 0,
        /// <summary>
        /// Division types run 0 to 2, with NONE at 0.
        /// </summary>
        PIONEER_LANDMARK_DIVISION_TYPE_DAILY            = 1,
        PIONEER_LANDMARK_DIVISION_TYPE_GUERRILLA        = 2,

        // 探険の評価ランク
        PIONEER_EVALUATION_RANK_S                       = 5,
        /// <summary>
        /// Ranks count down from S = 5 to E = 0, so a better rank has a larger value. rank &gt;=
        /// PIONEER_EVALUATION_RANK_B holds for B, A and S.
        /// </summary>
        PIONEER_EVALUATION_RANK_A                       = 4,
        PIONEER_EVALUATION_RANK_B                       = 3,
        PIONEER_EVALUATION_RANK_C                       = 2,
        PIONEER_EVALUATION_RANK_D                       = 1,
        PIONEER_EVALUATION_RANK_E                       = 0,

        // イベントポイント加算の種類
        PIONEER_ADD_EVENT_POINT_TYPE_BATTLE             = 0,

        // リンクランドマークの表示種別
        PIONEER_LINK_LANDMARK_DRAW_TYPE_ENEMY_WIN       = 1,
        /// <summary>
        /// Link draw types start at 1, and ENEMY_WIN here is 1, not the 7 of
        /// PIONEER_LANDMARK_DRAW_TYPE_ENEMY_WIN.
        /// </summary>
        PIONEER_LINK_LANDMARK_DRAW_TYPE_ENEMY_WIN_OWN   = 2,

        // ランドマークの敵が復活しない時間
        PIONEER_LANDMAKR_ENEMY_NO_RESURRECTION_TIME     = 9999999,

        // 敵の部族
        PIONEER_ENEMY_GROUP_NONE                        = 0,
        /// <summary>
        /// Enemy groups run 0 to 7, with NONE at 0.
        /// </summary>
        PIONEER_ENEMY_GROUP_BEAST                       = 1,
        PIONEER_ENEMY_GROUP_ZAURUS                      = 2,
        PIONEER_ENEMY_GROUP_SCALE                       = 3,
        PIONEER_ENEMY_GROUP_INSECT                      = 4,
        PIONEER_ENEMY_GROUP_FLOWER                      = 5,
        PIONEER_ENEMY_GROUP_SPIRIT                      = 6,
        PIONEER_ENEMY_GROUP_GREAT                       = 7,

		//======================================================================
		// クエストのクローズタイプ
		QUEST_CLOSE_TYPE_DELETE                         = 0, // 受付日過ぎて削除された
		/// <summary>
		/// Close types run 0 to 3, and CLEAR (3) is the one success outcome among them.
		/// </summary>
		QUEST_CLOSE_TYPE_CANCEL                         = 1, // ユーザーが取り消した
		QUEST_CLOSE_TYPE_FAILURE                        = 2, // 挑戦して失敗した
		QUEST_CLOSE_TYPE_CLEAR                          = 3, // 挑戦して成功した

		//======================================================================
		// 探索員のガチャ処理の状態
		PIONEER_GACH_STATE_NONE							= 0,		// 何もなし
		/// <summary>
		/// Values rise from none (0) through pending (1) to the two outcomes, so state &gt;=
		/// PIONEER_GACH_STATE_SUCCESS holds for success and failure and for nothing else in this
		/// set.
		/// </summary>
		PIONEER_GACH_STATE_WAIT							= 1,		// 処理保留中
		PIONEER_GACH_STATE_SUCCESS						= 2,		// 成功
		PIONEER_GACH_STATE_FATAL						= 3,		// 失敗

		//======================================================================
		// ログのパラメータの種別
		PIONEER_LOG_PARAMETER_TYPE_ATTACK				= 0,	// 攻撃力
		/// <summary>
		/// Log parameters 0 to 3 are stats. Reward rate 4 is a flat amount and 5 a percentage, the
		/// same flat-then-ratio order used elsewhere.
		/// </summary>
		PIONEER_LOG_PARAMETER_TYPE_DEFENSE				= 1,	// 防御力
		PIONEER_LOG_PARAMETER_TYPE_SEARCH				= 2,	// 探査力
		PIONEER_LOG_PARAMETER_TYPE_LUCK					= 3,	// 運
		PIONEER_LOG_PARAMETER_TYPE_RAWARD_RATE_UP_REAL	= 4,	// 金+ *
		PIONEER_LOG_PARAMETER_TYPE_RAWARD_RATE_UP_RATIO	= 5,	// 金 * (%)

		//======================================================================
		// レシピ使用結果タイプ種別
		RECIPE_RESULT_TYPE_0							= 0,// 仲間強化
		/// <summary>
		/// Recipe result types are named only by number 0 to 2; the comments give their meaning.
		/// </summary>
		RECIPE_RESULT_TYPE_1							= 1,// 仲間へ変化
		RECIPE_RESULT_TYPE_2							= 2,// アイテムへ変化

        //======================================================================
        // メインスレート・サブスレートの進捗状況
        MAIN_SLATE_STEP_INITIAL                         = 0, // 初期状態
        /// <summary>
        /// Main-slate steps grow in comment order 0, 1, 5, 10, 20 but skip the numbers between, so
        /// adding 1 to a step does not reach the next named step. A check such as step &gt;=
        /// MAIN_SLATE_STEP_ALL_CLEAR is true for 5, 10 and 20.
        /// </summary>
        MAIN_SLATE_STEP_OPENING_STORY_END               = 1, // オープニングストーリー終了
        MAIN_SLATE_STEP_ALL_CLEAR                       = 5, // メインスレート マップ全クリア
        MAIN_SLATE_STEP_REACH_CAVE                      =10, // メインスレート 洞窟到達
        MAIN_SLATE_STEP_CLEAR                           =20, // メインスレート クリア(最終ボス討伐)
        /// <summary>
        /// Sub-slate steps reuse 0, 10 and 20 but put all-clear at 1 where the main slate uses 5,
        /// so main and sub steps with the same meaning can hold different numbers.
        /// </summary>
        SUB_SLATE_STEP_INITIAL                          = 0, // 初期状態
        SUB_SLATE_STEP_ALL_CLEAR                        = 1, // サブスレート マップ全クリア
        SUB_SLATE_STEP_REACH_ARK                        =10, // サブスレート 箱舟到達
        SUB_SLATE_STEP_CLEAR                            =20, // サブスレート クリア

        // イベント、メインスレート・サブスレートの進捗状況
        EVENT_MAIN_SLATE_STEP_INITIAL                   = 0, // 初期状態
        /// <summary>
        /// The event main slate has no step 10, so its values jump from 5 straight to 20. The event
        /// sub slate matches the normal sub slate value for value.
        /// </summary>
        EVENT_MAIN_SLATE_STEP_OPENING_STORY_END         = 1, // オープニングストーリー終了
        EVENT_MAIN_SLATE_STEP_ALL_CLEAR                 = 5, // メインスレート マップ全クリア
        EVENT_MAIN_SLATE_STEP_CLEAR                     =20, // メインスレート クリア(最終ボス討伐)
        EVENT_SUB_SLATE_STEP_INITIAL                    = 0, // 初期状態
        EVENT_SUB_SLATE_STEP_ALL_CLEAR                  = 1, // サブスレート マップ全クリア
        EVENT_SUB_SLATE_STEP_REACH_ARK                  =10, // サブスレート 箱舟到達
        EVENT_SUB_SLATE_STEP_CLEAR                      =20, // サブスレート クリア

        // マップクエストの種類
        MAP_QUEST_TYPE_MAIN                             = 0, // 通常マップ・メイン
        /// <summary>
        /// Event map types are the normal types plus 2 (EVENT_MAIN = MAIN + 2, EVENT_SUB = SUB +
        /// 2), and the low bit is set for both sub types.
        /// </summary>
        MAP_QUEST_TYPE_SUB                              = 1, // 通常マップ・サブ
        MAP_QUEST_TYPE_EVENT_MAIN                       = 2, // イベントマップ・メイン
        MAP_QUEST_TYPE_EVENT_SUB                        = 3, // イベントマップ・サブ

        // その他
        MAX_EVENT_POINT                                 = 2147480000, // イベントポイント上限

 		// ボーナスのタイプ
        EVENT_BONUS_TYPE_NORMAL                         = 1, // 通常のボーナス
        /// <summary>
        /// Bonus types start at 1, so default(ServerDefine), which is 0, matches neither bonus
        /// type.
        /// </summary>
        EVENT_BONUS_TYPE_DAILY                          = 2, // 実行周期があるやつ

        // 開催中イベントの状態
        EVENT_STATE_NON                                 = 0, // なし
        /// <summary>
        /// Event states rise 0 to 4 in the order of their comments, so state &gt;=
        /// EVENT_STATE_AFTER holds for AFTER and END.
        /// </summary>
        EVENT_STATE_ENTRY                               = 1, // 登録
        EVENT_STATE_PLAY                                = 2, // 開催中
        EVENT_STATE_AFTER                               = 3, // 終了いて後処理(ランキング報酬等)中
        EVENT_STATE_END                                 = 4, // 全部終了

        /// <summary>
        /// EVENT_STEP_OPENING_STORY_END (1) and EVENT_STEP_ENDING_STORY_END (20) share numbers with
        /// the slate steps OPENING_STORY_END and CLEAR, and compare equal to them.
        /// </summary>
        EVENT_STEP_INITIAL                              = 0, // 初期状態
        EVENT_STEP_OPENING_STORY_END                    = 1, // オープニングストーリー終了
        EVENT_STEP_ENDING_STORY_END                     =20, // エンディングストーリー終了

        // イベントの地形タイプ
        EVENT_TYPE_NORMAL                               = 0, // 通常
        /// <summary>
        /// Event terrain types are NORMAL 0 and FOREST 1.
        /// </summary>
        EVENT_TYPE_FOREST                               = 1, // 森

        //======================================================================
        // 探険メインスクリーン ゲーム進行状態
        GAME_PLAY_OFF                                   = 0, // ゲーム停止中
        /// <summary>
        /// Game play state is 0 for off and 1 for on, the same numbers a bool cast to int would
        /// give.
        /// </summary>
        GAME_PLAY_ON                                    = 1, // ゲーム進行中

        //======================================================================
        // スキル種別
        SKILL_TYPE_HP_UP_REAL                           = 0,  // HP + * 常に効果対象全部
        /// <summary>
        /// Across 0 to 61 every even skill type is a flat (REAL) bonus and the following odd one
        /// its RATIO form, so (type &amp; 1) == 1 marks a ratio within that range.
        /// </summary>
        SKILL_TYPE_HP_UP_RATIO                          = 1,  // HP * 常に効果対象全部
        SKILL_TYPE_STAMINA_UP_REAL                      = 2,  // 体力 + * 常に効果対象全部
        SKILL_TYPE_STAMINA_UP_RATIO                     = 3,  // 体力 * 常に効果対象全部
        SKILL_TYPE_ATTACK_UP_REAL                       = 4,  // 攻撃力 + * 戦闘時のみ効果対象全部
        SKILL_TYPE_ATTACK_UP_RATIO                      = 5,  // 攻撃力 * 戦闘時のみ効果対象全部
        SKILL_TYPE_DEFENSE_UP_REAL                      = 6,  // 防御 + * 戦闘時のみ効果対象全部
        SKILL_TYPE_DEFENSE_UP_RATIO                     = 7,  // 防御 * 戦闘時のみ効果対象全部
        SKILL_TYPE_HP_DOWN_DOWN_REAL                    = 8,  // HP / * 常に効果対象全部
        SKILL_TYPE_HP_DOWN_DOWN_RATIO                   = 9,  // HP / * 常に効果対象全部

        /// <summary>
        /// The ALWAYS block covers 10 to 23: attack, defense, search, luck, combination, item and
        /// money, each as a REAL/RATIO pair.
        /// </summary>
        SKILL_TYPE_ATTACK_UP_REAL_ALWAYS                = 10, // 攻撃力 + * 常時
        SKILL_TYPE_ATTACK_UP_RATIO_ALWAYS               = 11, // 攻撃力 * 常時
        SKILL_TYPE_DEFENSE_UP_REAL_ALWAYS               = 12, // 防御 + * 常時
        SKILL_TYPE_DEFENSE_UP_RATIO_ALWAYS              = 13, // 防御 * 常時
        SKILL_TYPE_SEARCH_UP_REAL_ALWAYS                = 14, // 探査 + * 常時
        SKILL_TYPE_SEARCH_UP_RATIO_ALWAYS               = 15, // 探査 * 常時
        SKILL_TYPE_LUCK_UP_REAL_ALWAYS                  = 16, // 運 + * 常時
        SKILL_TYPE_LUCK_UP_RATIO_ALWAYS                 = 17, // 運 * 常時
        SKILL_TYPE_COMBINATION_UP_REAL_ALWAYS           = 18, // 強化の成功率 + * 常時
        SKILL_TYPE_COMBINATION_UP_RATIO_ALWAYS          = 19, // 強化の成功率 * 常時
        SKILL_TYPE_ITEM_UP_REAL_ALWAYS                  = 20, // アイテム追加 + * 常時
		SKILL_TYPE_ITEM_UP_RATIO_ALWAYS                 = 21, // アイテム追加 * 常時
        SKILL_TYPE_MONEY_UP_REAL_ALWAYS                 = 22, // お金 + * 常時
        SKILL_TYPE_MONEY_UP_RATIO_ALWAYS                = 23, // お金 * 常時

		/// <summary>
		/// Each ONLY type is its unsuffixed counterpart plus 24. HP_UP_REAL 0 becomes 24,
		/// ATTACK_UP_REAL 4 becomes 28, and HP_DOWN_DOWN_RATIO 9 becomes 33.
		/// </summary>
		SKILL_TYPE_HP_UP_REAL_ONLY						= 24, // HP + *
		SKILL_TYPE_HP_UP_RATIO_ONLY						= 25, // HP *
		SKILL_TYPE_STAMINA_UP_REAL_ONLY					= 26, // 体力 + *
		SKILL_TYPE_STAMINA_UP_RATIO_ONLY				= 27, // 体力 *
        SKILL_TYPE_ATTACK_UP_REAL_ONLY                  = 28, // 攻撃力 + *
        SKILL_TYPE_ATTACK_UP_RATIO_ONLY                 = 29, // 攻撃力 *
        SKILL_TYPE_DEFENSE_UP_REAL_ONLY                 = 30, // 防御 + *
        SKILL_TYPE_DEFENSE_UP_RATIO_ONLY                = 31, // 防御 *
		SKILL_TYPE_HP_DOWN_DOWN_REAL_ONLY				= 32, // HP / *
		SKILL_TYPE_HP_DOWN_DOWN_RATIO_ONLY				= 33, // HP / *

        /// <summary>
        /// Each EVENT type is its ALWAYS counterpart plus 24. ATTACK_UP_REAL_ALWAYS 10 becomes 34,
        /// and MONEY_UP_RATIO_ALWAYS 23 becomes 47.
        /// </summary>
        SKILL_TYPE_ATTACK_UP_REAL_EVENT                 = 34, // 攻撃力 + * イベント
        SKILL_TYPE_ATTACK_UP_RATIO_EVENT                = 35, // 攻撃力 * イベント
        SKILL_TYPE_DEFENSE_UP_REAL_EVENT                = 36, // 防御 + * イベント
        SKILL_TYPE_DEFENSE_UP_RATIO_EVENT               = 37, // 防御 * イベント
        SKILL_TYPE_SEARCH_UP_REAL_EVENT                 = 38, // 探査 + * イベント
        SKILL_TYPE_SEARCH_UP_RATIO_EVENT                = 39, // 探査 * イベント
        SKILL_TYPE_LUCK_UP_REAL_EVENT                   = 40, // 運 + * イベント
        SKILL_TYPE_LUCK_UP_RATIO_EVENT                  = 41, // 運 * イベント
        SKILL_TYPE_COMBINATION_UP_REAL_EVENT            = 42, // 強化の成功率 + * イベント
        SKILL_TYPE_COMBINATION_UP_RATIO_EVENT           = 43, // 強化の成功率 * イベント
        SKILL_TYPE_ITEM_UP_REAL_EVENT                   = 44,		// アイテム追加 + * イベント
		SKILL_TYPE_ITEM_UP_RATIO_EVENT                  = 45,		// アイテム追加 * イベント
        SKILL_TYPE_MONEY_UP_REAL_EVENT                  = 46, // お金 + * イベント
        SKILL_TYPE_MONEY_UP_RATIO_EVENT                 = 47, // お金 * イベント

        /// <summary>
        /// HP and move ALWAYS types come after the EVENT block at 48 to 51, so the plus-24 offset
        /// does not extend to them.
        /// </summary>
        SKILL_TYPE_HP_UP_REAL_ALWAYS                    = 48, // HP + * 常時
        SKILL_TYPE_HP_UP_RATIO_ALWAYS                   = 49, // HP * 常時
        SKILL_TYPE_MOVE_UP_REAL_ALWAYS                  = 50, // 移動 + * 常時
        SKILL_TYPE_MOVE_UP_RATIO_ALWAYS                 = 51, // 移動 * 常時

        /// <summary>
        /// Group types occupy 52 to 59, and their offsets from the unsuffixed types are not uniform
        /// (HP 0 to 52, attack 4 to 54).
        /// </summary>
        SKILL_TYPE_HP_UP_REAL_GROUP                     = 52, // HP + ＊ 特定部族に与える
        SKILL_TYPE_HP_UP_RATIO_GROUP                    = 53, // HP ＊ 特定部族に与える
        SKILL_TYPE_ATTACK_UP_REAL_GROUP                 = 54, // 攻撃力 + ＊ 特定部族に与える
        SKILL_TYPE_ATTACK_UP_RATIO_GROUP                = 55, // 攻撃力 ＊ 特定部族に与える
        SKILL_TYPE_DEFENSE_UP_REAL_GROUP                = 56, // 防御 + ＊ 特定部族に与える
        SKILL_TYPE_DEFENSE_UP_RATIO_GROUP               = 57, // 防御 * 特定部族に与える
		SKILL_TYPE_HP_DOWN_DOWN_REAL_GROUP				= 58, // HP / ＊ 特定部族に与える
		SKILL_TYPE_HP_DOWN_DOWN_RATIO_GROUP				= 59, // HP / ＊ 特定部族に与える

        /// <summary>
        /// Map event reward types are 60 and 61, the last pair that keeps the even-REAL, odd-RATIO
        /// rule.
        /// </summary>
        SKILL_TYPE_MAP_EVENT_UP_REAL                    = 60, // マップクエストの報酬経験値 + ＊
        SKILL_TYPE_MAP_EVENT_UP_RATIO                   = 61, // マップクエストの報酬経験値 * ＊

		// 以降は表示用で、使用することはない。
		SKILL_TYPE_EFFECT_NONE							= 255,	// スキル効果詳細なし
		SKILL_TYPE_INVALID								= 774,  //エラーが起こった時に表示する用

        //======================================================================
        // ユニットの種別
        UNIT_TYPE_SEARCH                                = 0, // 探すユニットだけ見つかる
        /// <summary>
        /// Unit types run 0 to 2 and overlap GACHA_TYPE_* and many other sets numerically.
        /// </summary>
        UNIT_TYPE_LOOK                                  = 1, // 見つけられるユニットだけ見つかる
        UNIT_TYPE_BATTLE                                = 2, // 戦闘で見つかるユニット

		//======================================================================
		// ガチャの結果タイプ
		GACHA_TYPE_UNIT									= 0,// ユニットガチャ
		GACHA_TYPE_WEAPON								= 1,// 武器ガチャ

		//======================================================================
		// ヒントのトリガーとなる条件
		PIONEER_TIPS_COMP_TYPE_HP_0                     = 1,//HPが 0
		PIONEER_TIPS_COMP_TYPE_QUEST_CLEAR              = 2,//クエストクリア済み
		PIONEER_TIPS_COMP_TYPE_QUEST_NOT_CLEAR          = 3,//クエスト未クリア
		PIONEER_TIPS_COMP_TYPE_SKILL_NOT_HAVE			= 4,//スキル未発見
		PIONEER_TIPS_COMP_TYPE_UNIT_NOT_HAVE			= 5,//ユニット未所持
		PIONEER_TIPS_COMP_TYPE_MATERIAL_NOT_HAVE		= 6,//素材未発見
		PIONEER_TIPS_COMP_TYPE_FEW_FOOD                 = 7,//食の残りが少ない
		PIONEER_TIPS_COMP_TYPE_FEW_TANK                 = 8,//タンクの残りが少ない
		PIONEER_TIPS_COMP_TYPE_FEW_HP                   = 9,//HPが低い
		PIONEER_TIPS_COMP_TYPE_FEW_STAMINA              = 10,//体力が低い
		PIONEER_TIPS_COMP_TYPE_STAMINA_0                = 11,//体力が 0
		PIONEER_TIPS_COMP_TYPE_RELEASE_SCOUT            = 12,//探索メダルで召喚された
		PIONEER_TIPS_COMP_TYPE_MAP_CLEAR                = 14,//一度マップクリアしている場合
		PIONEER_TIPS_COMP_TYPE_HP_0_NO_ITEM             = 15,//HPが0で、かつアイテムがない場合
        PIONEER_TIPS_COMP_TYPE_FEW_HP_NO_ITEM           = 16,//HPが低く、かつアイテムがない場合
		PIONEER_TIPS_COMP_TYPE_SCOUT_POSSIBLE			= 17, // 探索員召喚アイテムが開放済み
		PIONEER_TIPS_COMP_MAIN_SLATE_ACHIEVE			= 18, // メインスレート進捗
		PIONEER_TIPS_COMP_SUB_SLATE_ACHIEVE				= 19, // サブスレート進捗
		PIONEER_TIPS_COMP_REACH_ARK						= 20, // 箱舟到達済
		/// <summary>
		/// The "nothing" tip condition is 50, not 0, unlike PIONEER_TIPS_TRANS_NONE which is 0. A
		/// zero-initialised condition therefore does not read as NONE.
		/// </summary>
		PIONEER_TIPS_COMP_TYPE_NONE                     = 50,//何もなし

        //======================================================================
        // ヒントの遷移先の種別
		PIONEER_TIPS_TRANS_NONE                         = 0,//何もなし
        /// <summary>
        /// Tip transitions run 0 to 10 with NONE at 0.
        /// </summary>
        PIONEER_TIPS_TRANS_UNIT                         = 1,//仲間管理へ遷移
        PIONEER_TIPS_TRANS_TEAM_EDIT                    = 2,//チーム編成へ遷移
        PIONEER_TIPS_TRANS_MIXER                        = 3,//合成メニューへ遷移
        PIONEER_TIPS_TRANS_SHOP                         = 4,//ショップメニューへ遷移
        PIONEER_TIPS_TRANS_ITEM                         = 5,//アイテムメニューへ遷移
        PIONEER_TIPS_TRANS_QUEST                        = 6,//クエスト画面へ遷移
        PIONEER_TIPS_TRANS_SCOUT                        = 7,//探索員メニューへ遷移
        PIONEER_TIPS_TRANS_OPTION                       = 8,//オプションメニューへ遷移
        PIONEER_TIPS_TRANS_AREA_SELECT                  = 9, // エリア選択へ遷移
        PIONEER_TIPS_TRANS_MAP_SELECT                   = 10,//マップ選択に遷移

		//======================================================================
		// バナーカテゴリ
		AD_BANNER_CATEGORY_MY_PAGE                      = 0,// マイページ
		/// <summary>
		/// Banner categories run 0 to 7, and MY_PAGE is category 0.
		/// </summary>
		AD_BANNER_CATEGORY_UNIT_SHOP					= 1,// 仲間ショップ
		AD_BANNER_CATEGORY_ITEM_SHOP                    = 2,// アイテムショップ
		AD_BANNER_CATEGORY_NOTICE_WEB					= 3,// 告知Web
		AD_BANNER_CATEGORY_OPTION						= 4,// オプション
		AD_BANNER_CATEGORY_INVITE_CODE_TOP				= 5,// 招待コードトップ
		AD_BANNER_CATEGORY_INVITE_CODE_INPUT			= 6,// 招待コード入力
		AD_BANNER_CATEGORY_FOREST						= 7,// 冒険の森バナー管理

		//======================================================================
		// バナーアクション種別
		AD_BANNER_ACTION_ID_NONE						= 0,	//何も無し
		/// <summary>
		/// Banner actions run 0 to 7 with their own numbering: the my-page action is 2 and the unit
		/// shop action 3, not the category numbers 0 and 1.
		/// </summary>
		AD_BANNER_ACTION_ID_TRANS_WEB					= 1,	//WEBビュー
		AD_BANNER_ACTION_ID_TRANS_MY_PAGE               = 2,    //マイページ
		AD_BANNER_ACTION_ID_TRANS_UNIT_SHOP				= 3,	//ユニットショップ
		AD_BANNER_ACTION_ID_TRANS_ITEM_SHOP				= 4,	//アイテムショップ
		AD_BANNER_ACTION_ID_TRANS_OPTION				= 5,	//オプション
		AD_BANNER_ACTION_ID_TRANS_PRESENT_BOX			= 6,	//プレゼントボックス
		AD_BANNER_ACTION_ID_TRANS_INVITE				= 7,	//友達招待

        //======================================================================
        // ボーナスイベント種別
		BONUS_INVITE_START								= 0,	//友達招待開始
		/// <summary>
		/// Bonus events number from 0 with no fixed offset to the matching PRESENT_* sources
		/// (BONUS_INVITE_START 0 against PRESENT_INVITE_START 3, BONUS_WRITE_TWITTER 1 against
		/// PRESENT_WRITE_TWITTER 11), so moving between them needs an explicit mapping.
		/// </summary>
		BONUS_WRITE_TWITTER								= 1,	//Twitter感想書く
		BONUS_WRITE_FACEBOOK							= 2,	//Facebook感想書く
		BONUS_WRITE_REVIEW								= 3,	//レビュー書く
		BONUS_WRITE_LINE								= 4,	//LINE感想書く
		BONUS_SET_TWITTER								= 5,	//Twitter登録
		BONUS_SET_FACEBOOK								= 6,	//Facebook登録
		BONUS_SEND_MAIL									= 7,	//メール送信

		//======================================================================
		// ニュースのテキストタイプ
		STREAM_NEWS_TEXT_TYPE_NORMAL					= 0,	//通常
		/// <summary>
		/// News text types are NORMAL 0 and QUEST 1.
		/// </summary>
		STREAM_NEWS_TEXT_TYPE_QUEST						= 1,	//クエスト関係

		//======================================================================
		// クエストタイプ
		QUEST_TYPE_BATTLE                               = 0, // 戦闘クエスト
		/// <summary>
		/// Quest types run 0 to 3 and are separate from QUEST_STATE_*, QUEST_CLOSE_TYPE_* and
		/// QUEST_CHECK_TYPE_*, which reuse the same numbers.
		/// </summary>
		QUEST_TYPE_GET                                  = 1, // 達成クエスト
		QUEST_TYPE_PIONEER                              = 2, // 開拓クエスト
		QUEST_TYPE_SYSTEM								= 3, // システムクエスト

		//======================================================================
		// クエスト確認タイプ
		QUEST_CHECK_TYPE_SHOP                           = 0,//ショップ
		/// <summary>
		/// Check types run 0 to 7. Their numbers do not follow SHOP_TYPE_*, so
		/// QUEST_CHECK_TYPE_PIONEER_END is 2 while SHOP_TYPE_PIONEER_END is 1.
		/// </summary>
		QUEST_CHECK_TYPE_PAYMENT                        = 1,//課金
		QUEST_CHECK_TYPE_PIONEER_END                    = 2,//開拓
		QUEST_CHECK_TYPE_PRESENT_GAIN					= 3,//プレゼント取得
		QUEST_CHECK_TYPE_UNIT_SALE						= 4,//仲間売却
		QUEST_CHECK_TYPE_STRENGTHEN						= 5,//強化
		QUEST_CHECK_TYPE_ITEM_SALE						= 6,//アイテム売却
		QUEST_CHECK_TYPE_ITEM_USE						= 7,//アイテム使用
    }
}
