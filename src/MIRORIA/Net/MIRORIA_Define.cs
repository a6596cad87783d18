namespace MIRORIA.Net
{
	/// <summary>
	/// Request codes sent to the game server. Every member has an explicit value, so adding or
	/// reordering members does not shift existing codes, but changing a value changes the code on
	/// the wire. Values run from 0 to 91 with no gaps. A new command should take the next free
	/// number.
	/// </summary>
	public enum NetCommand
	{
		/// <summary>
		/// ダミープレイヤー作成
		/// </summary>
		REQ_API_DUMMY_LOGIN_PLAYER = 0,
		/// <summary>
		/// プレイヤー情報取得（初回シンク用）
		/// </summary>
		REQ_API_PLAYER_GET_SYNC = 1,
		/// <summary>
		/// プレイヤー情報取得（非同期取得用）
		/// </summary>
		REQ_API_PLAYER_GET_ASYNC = 2,
		/// <summary>
		/// This entry and REQ_API_EVENT_STEP have no summary, but their codes still count in the 0
		/// to 91 run.
		/// </summary>
		REQ_API_PLAYER_GET_INFO_OTHER = 3,
		/// <summary>
		/// プレイヤー基本情報取得
		/// </summary>
		REQ_API_PLAYER_SYSTEM_GET_INFO = 4,
		/// <summary>
		/// プレイヤー作成
		/// </summary>
		REQ_API_PLAYER_CREATE = 5,
		/// <summary>
		/// チュートリアル
		/// </summary>
		REQ_API_TUTORIAL_STEP = 6,
		/// <summary>
		/// 招待券一覧情報取得
		/// </summary>
		REQ_API_TICKET_GET_LIST = 7,
		/// <summary>
		/// アイテム一覧情報取得
		/// </summary>
		REQ_API_ITEM_GET_LIST = 8,
		/// <summary>
		/// アイテム削除
		/// </summary>
		REQ_API_ITEM_DELETE = 9,
		/// <summary>
		/// アイテム使用
		/// </summary>
		REQ_API_ITEM_USE = 10,
		/// <summary>
		/// キャラクター一覧情報取得
		/// </summary>
		REQ_API_UNIT_GET_LIST = 11,
		/// <summary>
		/// キャラクター削除
		/// </summary>
		REQ_API_UNIT_DELETE = 12,
		/// <summary>
		/// キャラクター武器チェンジ
		/// </summary>
		REQ_API_UNIT_CHENG_WEAPON = 13,
		/// <summary>
		/// キャラクター強化
		/// </summary>
		REQ_API_UNIT_STRENGTHEN = 14,
		/// <summary>
		/// キャラクターアクティブスキル習得
		/// </summary>
		REQ_API_UNIT_ACQUIRE_SKILL = 15,
		/// <summary>
		/// 武器情報一覧一覧取得
		/// </summary>
		REQ_API_WEAPON_GET_LIST = 16,
		/// <summary>
		/// レシピ一覧情報取得
		/// </summary>
		REQ_API_WEAPON_RECIPE_GET_LIST = 17,
		/// <summary>
		/// 武器作成
		/// </summary>
		REQ_API_WEAPON_CREATE = 18,
		/// <summary>
		/// 武器情報削除
		/// </summary>
		REQ_API_WEAPON_DELETE = 19,
		/// <summary>
		/// チーム情報一覧取得
		/// </summary>
		REQ_API_TEAM_GET_LIST = 20,
		/// <summary>
		/// チーム情報編成
		/// </summary>
		REQ_API_TEAM_CHENG = 21,
		/// <summary>
		/// 冒険者地図情報一覧取得
		/// </summary>
		REQ_API_PIONEER_MAP_GET_LIST = 22,
		/// <summary>
		/// 冒険者目的地情報一覧取得
		/// </summary>
		REQ_API_PIONEER_LANDMARKS_GET_LIST = 23,
		/// <summary>
		/// 冒険者地図の合計情報一覧取得
		/// </summary>
		REQ_API_PIONEER_MAP_TOTAL_GET_LIST = 24,
		/// <summary>
		/// 冒険者情報一覧取得
		/// </summary>
		REQ_API_PIONEER_GET_LIST = 25,
		/// <summary>
		/// 冒険者ログ情報一覧取得
		/// </summary>
		REQ_API_PIONEER_LOG_GET_LIST = 26,
		/// <summary>
		/// 冒険者バトルログ情報一覧取得
		/// </summary>
		REQ_API_PIONEER_BATTLE_LOG_GET_LIST = 27,
		/// <summary>
		/// 目的地キュー情報取得
		/// </summary>
		REQ_API_PIONEER_GET_LANDMARKS_QUEUE_LIST = 28,
		/// <summary>
		/// 通常キュー情報取得
		/// </summary>
		REQ_API_PIONEER_GET_NORMAL_QUEUE_LIST = 29,
		/// <summary>
		/// クラウドキュー情報取得
		/// </summary>
		REQ_API_PIONEER_GET_CLOUD_QUEUE_LIST = 30,
		/// <summary>
		/// ローカル通知キュー情報取得
		/// </summary>
		REQ_API_PIONEER_GET_LOCAL_NOTIFICATION_QUEUE_LIST = 31,
		/// <summary>
		/// 帰還結果一覧情報取得
		/// </summary>
		REQ_API_PIONEER_GET_REWARD_RESULT_LIST = 32,
		/// <summary>
		/// 冒険者地図章一覧取得
		/// </summary>
		REQ_API_PIONEER_GET_CHAPTER_LIST = 33,
		/// <summary>
		/// 冒険者地図冒険者スキル一覧取得
		/// </summary>
		REQ_API_PIONEER_GET_ACTIVATE_SKILL_LIST = 34,
		/// <summary>
		/// 冒険者地図進捗ゲージ情報取得
		/// </summary>
		REQ_API_PIONEER_GET_EVALUATION_INFO = 35,
		/// <summary>
		/// 冒険者地図へ挑戦開始
		/// </summary>
		REQ_API_PIONEER_START = 36,
		/// <summary>
		/// 冒険者におまかせ
		/// </summary>
		REQ_API_PIONEER_SELECT = 37,
		/// <summary>
		/// 冒険者へ状態を維持
		/// </summary>
		REQ_API_PIONEER_WAIT = 38,
		/// <summary>
		/// 冒険者食料アイテム補充
		/// </summary>
		REQ_API_PIONEER_CONTINUE = 39,
		/// <summary>
		/// 冒険者帰還
		/// </summary>
		REQ_API_PIONEER_END = 40,
		/// <summary>
		/// 冒険者地図ルート一覧情報取得
		/// </summary>
		REQ_API_PIONEER_GET_ROUTE_LIST_TMP = 41,
		/// <summary>
		/// 冒険者地図クリア失敗
		/// </summary>
		REQ_API_PIONEER_END_FAILED = 42,
		/// <summary>
		/// 目的地キュー更新
		/// </summary>
		REQ_API_PIONEER_UPDATE_QUEUE = 43,
		/// <summary>
		/// 冒険者獲得キャラクター一覧
		/// </summary>
		REQ_API_PIONEER_GACHA_LIST = 44,
		/// <summary>
		/// 冒険者獲得キャラクター選択
		/// </summary>
		REQ_API_PIONEER_GACHA_CATCH = 45,
		/// <summary>
		/// ガチャキャラクター一覧取得
		/// </summary>
		REQ_API_GACHA_UNIT_GET_LIST = 46,
		/// <summary>
		/// ショップ一覧情報一覧取得
		/// </summary>
		REQ_API_SHOP_GET_LIST = 47,
		/// <summary>
		/// ショップ買い物
		/// </summary>
		REQ_API_SHOP_ITEM_BUY = 48,
		/// <summary>
		/// プレゼント一覧情報一覧取得
		/// </summary>
		REQ_API_PRESENT_GET_LIST = 49,
		/// <summary>
		/// プレゼント交換情報一覧取得
		/// </summary>
		REQ_API_PRESENT_LOG_GET_LIST = 50,
		/// <summary>
		/// プレゼント獲得
		/// </summary>
		REQ_API_PRESENT_GAIN = 51,
		/// <summary>
		/// 図鑑キャラクター情報一覧取得
		/// </summary>
		REQ_API_PICTURE_BOOK_GET_LIST = 52,
		/// <summary>
		/// 合計情報一覧取得
		/// </summary>
		REQ_API_TOTAL_GET_INFO = 53,
		/// <summary>
		/// 部族別の合計情報取得
		/// </summary>
		REQ_API_TOTAL_UNIT_TRIBE_GET_LIST = 54,
		/// <summary>
		/// クエスト情報一覧取得
		/// </summary>
		REQ_API_QUEST_GET_LIST = 55,
		/// <summary>
		/// クエスト進行ステップ
		/// </summary>
		REQ_API_QUEST_STEP = 56,
		/// <summary>
		/// クエストクリア
		/// </summary>
		REQ_API_QUEST_CLEAR = 57,
		/// <summary>
		/// フレンド情報一覧取得
		/// </summary>
		REQ_API_FRIEND_GET_LIST = 58,
		/// <summary>
		/// フレンド申請
		/// </summary>
		REQ_API_FRIEND_APPLICATION = 59,
		/// <summary>
		/// フレンド申請の回答
		/// </summary>
		REQ_API_FRIEND_ANSWER = 60,
		/// <summary>
		/// フレンド解除
		/// </summary>
		REQ_API_FRIEND_DELETES = 61,
		/// <summary>
		/// 招待ボーナス獲得
		/// </summary>
		REQ_API_INVITE_BONUS_GAIN = 62,
		/// <summary>
		/// プレゼントコードチェック
		/// </summary>
		REQ_API_PRESENT_CODE_CHECK = 63,
		/// <summary>
		/// SNSのエントリー報酬獲得
		/// </summary>
		REQ_API_SNS_GAIN_ENTRY_PRESENT = 64,
		/// <summary>
		/// メッセージ投稿
		/// </summary>
		REQ_API_SNS_POST_MESSAGE = 65,
		/// <summary>
		/// LINE書き込み
		/// </summary>
		REQ_API_SNS_WRITE_LINE = 66,
		/// <summary>
		/// メール送信
		/// </summary>
		REQ_API_SNS_SEND_MAIL = 67,
		/// <summary>
		/// レビュー書き込み
		/// </summary>
		REQ_API_SNS_WRITE_REVIEW = 68,
		/// <summary>
		/// プッシュ通知のデバイストークン更新
		/// </summary>
		REQ_API_PUSH_NOTIFICATION_UPDATE_DEVICE_TOKEN = 69,
		/// <summary>
		/// 決済ショップ一覧情報一覧取得
		/// </summary>
		REQ_API_PAYMENT_SHOP_GET_LIST = 70,
		/// <summary>
		/// Mobageプレイヤー取得
		/// </summary>
		REQ_API_BRIDAFEN_TMP_LOGIN_PLAYER = 71,
		/// <summary>
		/// Mobageプレイヤー取得
		/// </summary>
		REQ_API_BRIDAFEN_LOGIN_PLAYER = 72,
		/// <summary>
		/// Mobage認証APIの一時credential取得
		/// </summary>
		REQ_API_BRIDAFEN_TEMPORARY_CREDENTIAL_UPDATE = 73,
		/// <summary>
		/// Mobage課金を開始
		/// </summary>
		REQ_API_BRIDAFEN_PAYMENT_START = 74,
		/// <summary>
		/// Mobage課金を終了(完了)
		/// </summary>
		REQ_API_BRIDAFEN_PAYMENT_END = 75,
		/// <summary>
		/// プレイヤー名取得
		/// </summary>
		REQ_API_BRIDAFEN_PLAYER_NAME_GET = 76,
		/// <summary>
		/// プレイヤー名変更
		/// </summary>
		REQ_API_BRIDAFEN_PLAYER_NAME_SET = 77,
		/// <summary>
		/// 広告バナー情報一覧取得
		/// </summary>
		REQ_API_AD_BANNER_GET_LIST = 78,
		/// <summary>
		/// カジュアルくんリアルタイム情報一覧
		/// </summary>
		REQ_API_STREAM_NEWS_GET_LIST = 79,
		/// <summary>
		/// サーバ時間を取得
		/// </summary>
		REQ_API_SYSTEM_GET_SERVER_TIME = 80,
		/// <summary>
		/// バージョン情報を取得
		/// </summary>
		REQ_API_SYSTEM_GET_VERSION = 81,
		/// <summary>
		/// オファーウォール報酬獲得
		/// </summary>
		REQ_API_OFFERWALL_REWARD_EVENT = 82,
		/// <summary>
		/// 森の仲間イベント情報一覧取得
		/// </summary>
		REQ_API_EVENT_GET_LIST = 83,
		/// <summary>
		/// イベント参加
		/// </summary>
		REQ_API_EVENT_ENTRY = 84,
		/// <summary>
		/// 累計ボーナス受け取り
		/// </summary>
		REQ_API_EVENT_BONUS_GAIN = 85,
		/// <summary>
		/// 森の仲間情報一覧取得
		/// </summary>
		REQ_API_FOREST_GET_LIST = 86,
		/// <summary>
		/// 森の仲間チュートリアル進行ステップ
		/// </summary>
		REQ_API_FOREST_TUTORIAL_STEP = 87,
		/// <summary>
		/// 森の仲間情報取得
		/// </summary>
		REQ_API_FOREST_UNIT_GET = 88,
		/// <summary>
		/// 森の仲間アイテム一覧取得
		/// </summary>
		REQ_API_FOREST_ITEM_GET_LIST = 89,
		/// <summary>
		/// The code after this one is 91. Keep the numbers consecutive when adding commands.
		/// </summary>
		REQ_API_EVENT_STEP = 90,
        /// <summary>
        /// イベントエリア終了時間情報取得
        /// </summary>
        REQ_API_SYSTEM_GET_CLOSE_TIME = 91,
	}

    /// <summary>
    /// Codes that identify each kind of server reply. No member has the value 0, so
    /// default(ServerClassCode) or an unset field matches no name here. Enum.IsDefined returns
    /// false for it, and ToString gives "0".
    /// </summary>
    public enum ServerClassCode
    {
		RocLoginPlayer = 1,
		RocPlayerSync = 2,
		RocLoginBonusInfo = 3,
		RocItemList = 4,
		RocItemUse = 5,
		RocUnitList = 6,
		RocWeaponList = 7,
		RocPioneerMapInfo = 8,
		RocPioneerMapList = 9,
		RocPresentUnitList = 10,
		RocShopBuy = 11,
		RocGachaUnitList = 12,
		RocPresentUnitInfo = 13,
		RocPresentList = 14,
		RocPresentGain = 15,
		RocFriendList = 16,
		RocPaymentShopList = 17,
		RocMapQuestList = 18,
		RocPlayerAsync = 19,
		RocUnitInfo = 20,
		RocWeaponInfo = 21,
		RocItemInfo = 22,
		RocMapDetailInfo = 23,
		RocTeamInfo = 24,
		RocTeamList = 25,
		RocPioneerList = 26,
		RocPioneerInfo = 27,
		RocPioneerLandmarksInfo = 28,
		RocPioneerLandmarksList = 29,
		RocPioneerRouteInfo = 30,
		RocPioneerRouteList = 31,
		RocPioneerLogInfo = 32,
		RocPioneerLogList = 33,
		RocMoneyInfo = 34,
		RocFoodInfo = 35,
		RocPaymentShopInfo = 36,
		RocPresentLogList = 37,
		RocMapQuestInfo = 38,
		RocPictureBookList = 39,
		RocPictureBookInfo = 40,
		RocAddItemInfo = 41,
		RocPioneerRewardItemInfo = 42,
		RocExpUnitInfo = 43,
		RocPioneerLandmarksQueueList = 44,
		RocPioneerLandmarksQueueInfo = 45,
		RocPioneerNormalQueueList = 46,
		RocPioneerNormalQueueInfo = 47,
		RocQuestClear = 48,
		RocPresentInfo = 49,
		RocTotalInfo = 50,
		RocPioneerCloudQueueList = 51,
		RocPioneerCloudQueueInfo = 52,
		RocPioneerLocalNotificationQueueList = 53,
		RocPioneerLocalNotificationQueueInfo = 54,
		RocPlayerNameInfo = 55,
		RocPlayerNameList = 56,
		RocTemporaryCredential = 57,
		RocBaseOpenInfo = 58,
		RocPioneerMapTotalInfo = 59,
		RocPioneerMapTotalList = 60,
		RocTicketInfo = 61,
		RocTicketList = 62,
		RocBridafenPaymentStart = 63,
		RocPriceShopInfo = 64,
		RocTicketShopInfo = 65,
		RocPriceShopList = 66,
		RocTicketShopList = 67,
		RocGachaInfo = 68,
		RocGachaList = 69,
		RocMaintenanceInfo = 70,
		RocEmergencyMaintenanceInfo = 71,
		RocPioneerChapterInfo = 72,
		RocPioneerChapterList = 73,
		RocAdBannerList = 74,
		RocAdBannerInfo = 75,
		RocStreamNewsList = 76,
		RocStreamNewsInfo = 77,
		RocMaxInfo = 78,
		RocBridafenPaymentEnd = 79,
		RocSystemInfo = 80,
		RocServerTime = 81,
		RocPioneerBattleLogList = 82,
		RocPioneerBattleLogInfo = 83,
		RocQuestStep = 84,
		RocTutorialStep = 85,
		RocQuestRandomList = 86,
		RocClearQuestList = 87,
		RocUnitTribeTotalList = 88,
		RocGachaUnitDecideInfo = 89,
		RocGachaUnitDecideList = 90,
		RocQuestRandomInfo = 91,
		RocGachaUnitPickupInfo = 92,
		RocGachaUnitPickupList = 93,
		RocPioneerGachaInfo = 94,
		RocPioneerGachaList = 95,
		RocPioneerGachaCatch = 96,
		RocUnitAcquireSkill = 97,
		RocPioneerBattleInfoList = 98,
		RocPioneerBattleInfo = 99,
		RocPioneerUpdateInfo = 100,
		RocPioneerLogParameterInfo = 101,
		RocPioneerLogParameterList = 102,
		RocRecipeInfo = 103,
		RocRecipeList = 104,
		RocWeaponCreate = 105,
		RocPioneerActivateSkillInfo = 106,
		RocPioneerActivateSkillList = 107,
		RocPioneerEvaluationInfo = 108,
		RocPioneerEvaluationReward = 109,
		RocVersion = 110,
		RocPioneerSkillLogInfo = 111,
		RocPioneerSkillLogList = 112,
		RocPioneerLinkLandmarkInfo = 113,
		RocPioneerLinkLandmarkList = 114,
		RocEventInfo = 115,
		RocEventList = 116,
		RocEventBonusInfo = 117,
		RocEventBonusList = 118,
		RocEventBonusGain = 119,
		RocPioneerAddEventPointInfo = 120,
		RocPioneerAddEventPointList = 121,
		RocEventPointInfo = 122,
		RocEventPointList = 123,
		RocEventLoginBonusInfo = 124,
		RocForestAllInfo = 125,
		RocForestInfo = 126,
		RocForestUnitInfo = 127,
		RocForestUnitList = 128,
		RocForestGetUnitInfo = 129,
		RocForestGetUnitList = 130,
		RocPointShopInfo = 131,
		RocPointShopList = 132,
		RocForestUnitGet = 133,
		RocForestPointInfo = 134,
		RocForestTutorialStep = 135,
		RocForestItemInfo = 136,
		RocForestItemList = 137,
        RocCloseTimeInfo = 138,
	}

	/// <summary>
	/// Fixed game limits kept as enum members, so callers must cast to int to use them as numbers.
	/// Many members share a value, such as the rank thresholds, the zero template IDs and the
	/// repeated caps. For a shared value, ToString and Enum.GetName return just one of the matching
	/// names, and which one is not specified. Casting an int back to LevelDefine cannot tell these
	/// members apart. Read these members by name and only cast them to int; do not round-trip them
	/// through the enum type.
	/// </summary>
	public enum LevelDefine
	{
		/// <summary>
		/// タートリアル回数
		/// </summary>
		TUTORIAL_COUNT_MAX = 36,
		/// <summary>
		/// タートリアル回数
		/// </summary>
		FOREST_TUTORIAL_COUNT_MAX = 10,
		/// <summary>
		/// 勇者地図の退場回数
		/// </summary>
		PIONEER_END_COUNT_MAX = 5,
		/// <summary>
		/// クエストキャンセルの回数
		/// </summary>
		QUEST_CANCEL_COUNT_MAX = 10,
		/// <summary>
		/// 回復食料の取得数
		/// </summary>
		FOOD_HEALING_COUNT = 1,
		/// <summary>
		/// FOOD_HEALING_TIME goes with FOOD_HEALING_COUNT above it.
		/// </summary>
		FOOD_HEALING_TIME = 150,

		//---------------------------------------------
		// 初期獲得数
		//---------------------------------------------
		INIT_ITEM_MAX = 999,
		/// <summary>
		/// Each initial amount in this block is at or below its cap in the next block: 98 units
		/// against 999, 10 friends against 99, 5 food items against 50, 30 weapons against 999, and
		/// 999 items against 999.
		/// </summary>
		INIT_UNIT_MAX = 98,
		INIT_FRIEND_MAX = 10,
		INIT_FOOD_ITEM_MAX = 5,
        /// <summary>
        /// This block uses spaces for indentation where the rest uses tabs. That does not affect
        /// the values.
        /// </summary>
        INIT_WEAPON_MAX = 30,

		//---------------------------------------------
		// 最大所持数
		//---------------------------------------------
		MAX_ITEM_MAX_COUNT = 999,
		MAX_UNIT_MAX_COUNT = 999,
		MAX_FRIEND_MAX_COUNT = 99,
		MAX_FOOD_MAX_COUNT = 500,
		/// <summary>
		/// The food item cap of 50 is separate from the food cap of 500 just above it. Keep the two
		/// apart when changing either one.
		/// </summary>
		MAX_FOOD_ITEM_MAX_COUNT = 50,
        MAX_WEAPON_MAX_COUNT = 999,

		/// <summary>
		/// 食料数をMaxにしておく値
		/// タンクとの均衡をとる
		/// </summary>
		MAX_MONEY_COUNT = 9999999,
		/// <summary>
		/// Forest points use the same ceiling as money, 9,999,999. Both fit well inside the int
		/// range that backs this enum, whose maximum is 2,147,483,647.
		/// </summary>
		MAX_FOREST_POINT_COUNT = 9999999,

		//---------------------------------------------
		// 各種条件
		//---------------------------------------------
        TEAM_MAX = 3,
		/// <summary>
		/// Only one continue is allowed per adventure.
		/// </summary>
		PIONEER_CONTINUE_MAX = 1,
		/// <summary>
		/// This is the largest number of presents that can be gained in one request.
		/// </summary>
		GAIN_PRESENT_MAX = 20,

		/// <summary>
		/// 強化失敗がおきなくなる素材
		/// </summary>
		STRENGTHEN_RATE = 150,

		/// <summary>
		/// Map template IDs for the tutorial are read by index suffix 0 to 4.
		/// </summary>
		TUTORIAL_PIONEER_MAP_TEMPLATE_ID_0 = 5242882,
		TUTORIAL_PIONEER_MAP_TEMPLATE_ID_1 = 5242883,
		/// <summary>
		/// Template IDs 2 to 4 are 0, so they share a value with each other and with every other
		/// zero member of this enum.
		/// </summary>
		TUTORIAL_PIONEER_MAP_TEMPLATE_ID_2 = 0,
		TUTORIAL_PIONEER_MAP_TEMPLATE_ID_3 = 0,
		TUTORIAL_PIONEER_MAP_TEMPLATE_ID_4 = 0,

		/// <summary>
		/// These lineup IDs are passed as they stand. Do not change them without the matching
		/// server data.
		/// </summary>
		SCOUT_GACHA_LINEUP_ID_0 = 9961488,
		SCOUT_GACHA_LINEUP_ID_1 = 9961473,

		//---------------------------------------------
		// ゲーム設定
		//---------------------------------------------
		LOGIN_DAY_CHANGE_TIME = 4,

		//---------------------------------------------
		// 危険表示の閾値
		//---------------------------------------------
		TIPS_THRESHOLD_FOOD = 2,
		/// <summary>
		/// The tank threshold of 20 is ten times the food threshold of 2. The HP and stamina
		/// thresholds share the value 10.
		/// </summary>
		TIPS_THRESHOLD_TANK = 20,
		TIPS_THRESHOLD_TEAM_HP = 10,
		TIPS_THRESHOLD_TEAM_STAMINA = 10,

		//---------------------------------------------
		// ユニットステータスランク　範囲
		// 基準は[ MAX ]
		//---------------------------------------------
		UNIT_STATUS_RANK_ATTACK_SSS = 900,
		UNIT_STATUS_RANK_ATTACK_SS = 800,
		UNIT_STATUS_RANK_ATTACK_S = 700,
		UNIT_STATUS_RANK_ATTACK_A = 600,
		UNIT_STATUS_RANK_ATTACK_B = 500,
		UNIT_STATUS_RANK_ATTACK_C = 400,
		UNIT_STATUS_RANK_ATTACK_D = 300,
		UNIT_STATUS_RANK_ATTACK_E = 200,
		UNIT_STATUS_RANK_ATTACK_F = 100,
		/// <summary>
		/// Every G rank is 0, the same value as TEAM_STATUS_BONUS_1 and the zero template IDs. The
		/// duplicate-name rule from the enum comment applies to all of them.
		/// </summary>
		UNIT_STATUS_RANK_ATTACK_G = 0,
		UNIT_STATUS_RANK_DEFENSE_SSS = 900,
		UNIT_STATUS_RANK_DEFENSE_SS = 800,
		UNIT_STATUS_RANK_DEFENSE_S = 700,
		UNIT_STATUS_RANK_DEFENSE_A = 600,
		UNIT_STATUS_RANK_DEFENSE_B = 500,
		UNIT_STATUS_RANK_DEFENSE_C = 400,
		UNIT_STATUS_RANK_DEFENSE_D = 300,
		UNIT_STATUS_RANK_DEFENSE_E = 200,
		UNIT_STATUS_RANK_DEFENSE_F = 100,
		UNIT_STATUS_RANK_DEFENSE_G = 0,
		UNIT_STATUS_RANK_SEARCH_SSS = 900,
		UNIT_STATUS_RANK_SEARCH_SS = 800,
		UNIT_STATUS_RANK_SEARCH_S = 700,
		UNIT_STATUS_RANK_SEARCH_A = 600,
		UNIT_STATUS_RANK_SEARCH_B = 500,
		UNIT_STATUS_RANK_SEARCH_C = 400,
		UNIT_STATUS_RANK_SEARCH_D = 300,
		UNIT_STATUS_RANK_SEARCH_E = 200,
		UNIT_STATUS_RANK_SEARCH_F = 100,
		UNIT_STATUS_RANK_SEARCH_G = 0,
		UNIT_STATUS_RANK_MOVE_SSS = 900,
		UNIT_STATUS_RANK_MOVE_SS = 800,
		UNIT_STATUS_RANK_MOVE_S = 700,
		UNIT_STATUS_RANK_MOVE_A = 600,
		UNIT_STATUS_RANK_MOVE_B = 500,
		UNIT_STATUS_RANK_MOVE_C = 400,
		UNIT_STATUS_RANK_MOVE_D = 300,
		UNIT_STATUS_RANK_MOVE_E = 200,
		UNIT_STATUS_RANK_MOVE_F = 100,
		UNIT_STATUS_RANK_MOVE_G = 0,

		//---------------------------------------------
		// チームステータスボーナス
		//---------------------------------------------
		TEAM_STATUS_BONUS_1 = 0,
		TEAM_STATUS_BONUS_2 = 5,
		TEAM_STATUS_BONUS_3 = 10,
		TEAM_STATUS_BONUS_4 = 15,
		TEAM_STATUS_BONUS_5 = 20,
		// 上限
		TEAM_STATUS_LIMIT_BP = 2000,
		TEAM_STATUS_LIMIT_SP = 2000,
		TEAM_STATUS_LIMIT_MP = 2000,

		//---------------------------------------------
		// そのほか
		//---------------------------------------------
		/// <summary>
		/// 隠しランドマーク
		/// </summary>
		INVISIBLE_LANDMARK_ID = 6291456,

		//---------------------------------------------
		// 冒険者バトルスキルシンセサイズ
		//---------------------------------------------
		/// <summary>
		/// 最大値
		/// </summary>
		PIONEER_BATTLE_SKILL_SYNTHESIS_MAX = 40,
		/// <summary>
		/// SubLevel1
		/// </summary>
		PIONEER_BATTLE_SKILL_SUB_LEVEL_1 = 3,
		/// <summary>
		/// SubLevel2
		/// </summary>
		PIONEER_BATTLE_SKILL_SUB_LEVEL_2 = 5,
	}
}
