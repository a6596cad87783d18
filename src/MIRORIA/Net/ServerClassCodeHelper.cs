/*
 * Maps server class codes to the client types that decode them. Parse turns an integer code into a
 * ServerClassCode. CreateInstance, an extension method on that enum, then picks the matching
 * IMsgPack type with a switch and returns a new, empty instance. The caller fills that instance by
 * calling its Parse with the positional array, whose slot 0 repeats the class code in the records
 * seen here. Codes without a case yield null, which the caller must check before calling Parse.
 */
using System;

namespace MIRORIA.Net
{
    /// <summary>
    /// サーバー内で定義するクラスと対応
    /// *** IMPORTATNT ***
    ///  サーバー側と共通です
    ///  同じものを作成してください
    ///  数値はクライアントからサーバーへ送られます
    /// </summary>
    public static class ServerClassCodeHelper
    {
        /// <summary>
        /// Each call builds a fresh object with default property values, and nothing is cached
        /// between calls, so two decodes of the same code never share an object. A new
        /// ServerClassCode member needs a matching case here, or CreateInstance returns null for
        /// it.
        /// </summary>
        public static IMsgPack CreateInstance( this ServerClassCode code )
        {
            // The switch compares against enum labels, so the order of the cases does not affect
            // which type is built.
            switch ( code )
            {
                // Player and login records come first. Like every case, the new object is returned
                // unparsed and holds default values until its Parse runs.
                case ServerClassCode.RocLoginPlayer : return new RocLoginPlayer();
                case ServerClassCode.RocPlayerSync : return new RocPlayerSync();
                case ServerClassCode.RocLoginBonusInfo : return new RocLoginBonusInfo();
                case ServerClassCode.RocItemList : return new RocItemList();
                case ServerClassCode.RocItemUse : return new RocItemUse();
                case ServerClassCode.RocUnitList : return new RocUnitList();
                case ServerClassCode.RocWeaponList : return new RocWeaponList();
                // Pioneer map, present, shop and gacha types follow. Each Info type and its List
                // type have separate codes, so a list and its element are distinct entries.
                case ServerClassCode.RocPioneerMapInfo : return new RocPioneerMapInfo();
                case ServerClassCode.RocPioneerMapList : return new RocPioneerMapList();
                case ServerClassCode.RocPresentUnitList : return new RocPresentUnitList();
                case ServerClassCode.RocShopBuy : return new RocShopBuy();
                case ServerClassCode.RocGachaUnitList : return new RocGachaUnitList();
                case ServerClassCode.RocPresentUnitInfo : return new RocPresentUnitInfo();
                case ServerClassCode.RocPresentList : return new RocPresentList();
                case ServerClassCode.RocPresentGain : return new RocPresentGain();
                case ServerClassCode.RocFriendList : return new RocFriendList();
                case ServerClassCode.RocPaymentShopList : return new RocPaymentShopList();
                case ServerClassCode.RocMapQuestList : return new RocMapQuestList();
                case ServerClassCode.RocPlayerAsync : return new RocPlayerAsync();
                // Single-record counterparts of several lists start here. As RocForestGetUnitList
                // shows, a List's Parse builds its own elements through
                // MsgPackHelper.ParseArrayList, so elements reached that way do not pass through
                // this switch.
                case ServerClassCode.RocUnitInfo : return new RocUnitInfo();
                case ServerClassCode.RocWeaponInfo : return new RocWeaponInfo();
                case ServerClassCode.RocItemInfo : return new RocItemInfo();
                case ServerClassCode.RocMapDetailInfo : return new RocMapDetailInfo();
                case ServerClassCode.RocTeamInfo : return new RocTeamInfo();
                case ServerClassCode.RocTeamList : return new RocTeamList();
                case ServerClassCode.RocPioneerList : return new RocPioneerList();
                case ServerClassCode.RocPioneerInfo : return new RocPioneerInfo();
                case ServerClassCode.RocPioneerLandmarksInfo : return new RocPioneerLandmarksInfo();
                case ServerClassCode.RocPioneerLandmarksList : return new RocPioneerLandmarksList();
                case ServerClassCode.RocPioneerRouteInfo : return new RocPioneerRouteInfo();
                case ServerClassCode.RocPioneerRouteList : return new RocPioneerRouteList();
                case ServerClassCode.RocPioneerLogInfo : return new RocPioneerLogInfo();
                case ServerClassCode.RocPioneerLogList : return new RocPioneerLogList();
                case ServerClassCode.RocMoneyInfo : return new RocMoneyInfo();
                case ServerClassCode.RocFoodInfo : return new RocFoodInfo();
                case ServerClassCode.RocPaymentShopInfo : return new RocPaymentShopInfo();
                case ServerClassCode.RocPresentLogList : return new RocPresentLogList();
                case ServerClassCode.RocMapQuestInfo : return new RocMapQuestInfo();
                case ServerClassCode.RocPictureBookList : return new RocPictureBookList();
                case ServerClassCode.RocPictureBookInfo : return new RocPictureBookInfo();
                case ServerClassCode.RocAddItemInfo : return new RocAddItemInfo();
                case ServerClassCode.RocPioneerRewardItemInfo : return new RocPioneerRewardItemInfo();
                case ServerClassCode.RocExpUnitInfo : return new RocExpUnitInfo();
                case ServerClassCode.RocPioneerLandmarksQueueList : return new RocPioneerLandmarksQueueList();
                case ServerClassCode.RocPioneerLandmarksQueueInfo : return new RocPioneerLandmarksQueueInfo();
                case ServerClassCode.RocPioneerNormalQueueList : return new RocPioneerNormalQueueList();
                case ServerClassCode.RocPioneerNormalQueueInfo : return new RocPioneerNormalQueueInfo();
                // RocPresentInfo is also the element type of the present lists inside
                // RocEventBonusGain and RocForestUnitGet.
                case ServerClassCode.RocQuestClear : return new RocQuestClear();
                case ServerClassCode.RocPresentInfo : return new RocPresentInfo();
                case ServerClassCode.RocTotalInfo : return new RocTotalInfo();
                case ServerClassCode.RocPioneerCloudQueueList : return new RocPioneerCloudQueueList();
                case ServerClassCode.RocPioneerCloudQueueInfo : return new RocPioneerCloudQueueInfo();
                case ServerClassCode.RocPioneerLocalNotificationQueueList : return new RocPioneerLocalNotificationQueueList();
                case ServerClassCode.RocPioneerLocalNotificationQueueInfo : return new RocPioneerLocalNotificationQueueInfo();
                case ServerClassCode.RocPlayerNameInfo : return new RocPlayerNameInfo();
                case ServerClassCode.RocPlayerNameList : return new RocPlayerNameList();
                case ServerClassCode.RocTemporaryCredential : return new RocTemporaryCredential();
                // RocBaseOpenInfo decodes three ints: class code, team number and landmark id.
                case ServerClassCode.RocBaseOpenInfo : return new RocBaseOpenInfo();
                case ServerClassCode.RocPioneerMapTotalInfo : return new RocPioneerMapTotalInfo();
                case ServerClassCode.RocPioneerMapTotalList : return new RocPioneerMapTotalList();
                case ServerClassCode.RocTicketInfo : return new RocTicketInfo();
                case ServerClassCode.RocTicketList : return new RocTicketList();
                // RocBridafenPaymentStart and RocBridafenPaymentEnd have separate codes, so each
                // step of that payment exchange decodes into its own type.
                case ServerClassCode.RocBridafenPaymentStart : return new RocBridafenPaymentStart();
                case ServerClassCode.RocPriceShopInfo : return new RocPriceShopInfo();
                case ServerClassCode.RocTicketShopInfo : return new RocTicketShopInfo();
                case ServerClassCode.RocPriceShopList : return new RocPriceShopList();
                case ServerClassCode.RocTicketShopList : return new RocTicketShopList();
                case ServerClassCode.RocGachaInfo : return new RocGachaInfo();
                case ServerClassCode.RocGachaList : return new RocGachaList();
                case ServerClassCode.RocMaintenanceInfo : return new RocMaintenanceInfo();
                case ServerClassCode.RocEmergencyMaintenanceInfo : return new RocEmergencyMaintenanceInfo();
                case ServerClassCode.RocPioneerChapterInfo : return new RocPioneerChapterInfo();
                case ServerClassCode.RocPioneerChapterList : return new RocPioneerChapterList();
                case ServerClassCode.RocAdBannerList : return new RocAdBannerList();
                // The Info type reads ten slots, including two UTF-8 strings whose slots must hold
                // byte arrays.
                case ServerClassCode.RocAdBannerInfo : return new RocAdBannerInfo();
                case ServerClassCode.RocStreamNewsList : return new RocStreamNewsList();
                case ServerClassCode.RocStreamNewsInfo : return new RocStreamNewsInfo();
                case ServerClassCode.RocMaxInfo : return new RocMaxInfo();
                case ServerClassCode.RocBridafenPaymentEnd : return new RocBridafenPaymentEnd();
                case ServerClassCode.RocSystemInfo : return new RocSystemInfo();
                case ServerClassCode.RocServerTime : return new RocServerTime();
                case ServerClassCode.RocPioneerBattleLogList : return new RocPioneerBattleLogList();
                case ServerClassCode.RocPioneerBattleLogInfo : return new RocPioneerBattleLogInfo();
                case ServerClassCode.RocQuestStep : return new RocQuestStep();
                case ServerClassCode.RocTutorialStep : return new RocTutorialStep();
                case ServerClassCode.RocQuestRandomList : return new RocQuestRandomList();
                // RocClearQuestList is mapped but its element type RocClearQuestInfo is not, since
                // that element has no class code slot and is built inside the list's Parse.
                case ServerClassCode.RocClearQuestList : return new RocClearQuestList();
                case ServerClassCode.RocUnitTribeTotalList : return new RocUnitTribeTotalList();
                case ServerClassCode.RocGachaUnitDecideInfo : return new RocGachaUnitDecideInfo();
                case ServerClassCode.RocGachaUnitDecideList : return new RocGachaUnitDecideList();
                case ServerClassCode.RocQuestRandomInfo : return new RocQuestRandomInfo();
                case ServerClassCode.RocGachaUnitPickupInfo : return new RocGachaUnitPickupInfo();
                case ServerClassCode.RocGachaUnitPickupList : return new RocGachaUnitPickupList();
                case ServerClassCode.RocPioneerGachaInfo : return new RocPioneerGachaInfo();
                case ServerClassCode.RocPioneerGachaList : return new RocPioneerGachaList();
                case ServerClassCode.RocPioneerGachaCatch : return new RocPioneerGachaCatch();
                case ServerClassCode.RocUnitAcquireSkill : return new RocUnitAcquireSkill();
                case ServerClassCode.RocPioneerBattleInfoList : return new RocPioneerBattleInfoList();
                case ServerClassCode.RocPioneerBattleInfo : return new RocPioneerBattleInfo();
                case ServerClassCode.RocPioneerUpdateInfo : return new RocPioneerUpdateInfo();
                case ServerClassCode.RocPioneerLogParameterInfo : return new RocPioneerLogParameterInfo();
                case ServerClassCode.RocPioneerLogParameterList : return new RocPioneerLogParameterList();
                case ServerClassCode.RocRecipeInfo : return new RocRecipeInfo();
                case ServerClassCode.RocRecipeList : return new RocRecipeList();
                case ServerClassCode.RocWeaponCreate : return new RocWeaponCreate();
                case ServerClassCode.RocPioneerActivateSkillInfo : return new RocPioneerActivateSkillInfo();
                case ServerClassCode.RocPioneerActivateSkillList : return new RocPioneerActivateSkillList();
                case ServerClassCode.RocPioneerEvaluationInfo : return new RocPioneerEvaluationInfo();
                case ServerClassCode.RocPioneerEvaluationReward : return new RocPioneerEvaluationReward();
                case ServerClassCode.RocVersion : return new RocVersion();
                case ServerClassCode.RocPioneerSkillLogInfo : return new RocPioneerSkillLogInfo();
                case ServerClassCode.RocPioneerSkillLogList : return new RocPioneerSkillLogList();
                case ServerClassCode.RocPioneerLinkLandmarkInfo : return new RocPioneerLinkLandmarkInfo();
                case ServerClassCode.RocPioneerLinkLandmarkList : return new RocPioneerLinkLandmarkList();
                // In the event group, RocEventBonusGain nests RocEventBonusInfo and RocPresentInfo
                // arrays, while RocEventInfo, RocEventPointInfo and RocEventLoginBonusInfo read
                // only flat int slots.
                case ServerClassCode.RocEventInfo : return new RocEventInfo();
                case ServerClassCode.RocEventList : return new RocEventList();
                case ServerClassCode.RocEventBonusInfo : return new RocEventBonusInfo();
                case ServerClassCode.RocEventBonusList : return new RocEventBonusList();
                case ServerClassCode.RocEventBonusGain : return new RocEventBonusGain();
                case ServerClassCode.RocPioneerAddEventPointInfo : return new RocPioneerAddEventPointInfo();
                case ServerClassCode.RocPioneerAddEventPointList : return new RocPioneerAddEventPointList();
                case ServerClassCode.RocEventPointInfo : return new RocEventPointInfo();
                case ServerClassCode.RocEventPointList : return new RocEventPointList();
                case ServerClassCode.RocEventLoginBonusInfo : return new RocEventLoginBonusInfo();
                // RocForestAllInfo nests forest, forest unit and obtained unit arrays; the same
                // element types also appear below as standalone codes.
                case ServerClassCode.RocForestAllInfo : return new RocForestAllInfo();
                case ServerClassCode.RocForestInfo : return new RocForestInfo();
                case ServerClassCode.RocForestUnitInfo : return new RocForestUnitInfo();
                case ServerClassCode.RocForestUnitList : return new RocForestUnitList();
                case ServerClassCode.RocForestGetUnitInfo : return new RocForestGetUnitInfo();
                case ServerClassCode.RocForestGetUnitList : return new RocForestGetUnitList();
                case ServerClassCode.RocPointShopInfo : return new RocPointShopInfo();
                case ServerClassCode.RocPointShopList : return new RocPointShopList();
                // RocForestUnitGet carries five nested arrays plus a UTF-8 unit index.
                case ServerClassCode.RocForestUnitGet : return new RocForestUnitGet();
                case ServerClassCode.RocForestPointInfo : return new RocForestPointInfo();
                case ServerClassCode.RocForestTutorialStep : return new RocForestTutorialStep();
                case ServerClassCode.RocForestItemInfo : return new RocForestItemInfo();
                case ServerClassCode.RocForestItemList : return new RocForestItemList();
                // RocCloseTimeInfo is the last mapped code; it reads two cutoff ints after the
                // class code.
                case ServerClassCode.RocCloseTimeInfo : return new RocCloseTimeInfo();
                // Falling to default leaves the switch without a value, so control reaches the
                // null return below.
                default : break;
            }
            // Null marks an unmapped code; calling Parse on it without a check throws
            // NullReferenceException.
            return null;
        }

        /// <summary>
        /// Converts a wire integer through its decimal text. For example, 5 becomes "5", which
        /// Enum.Parse reads as the numeric value 5, so the result is (ServerClassCode)5 whether or
        /// not a member has that value. A number outside the enum's underlying range throws
        /// OverflowException.
        /// </summary>
        public static ServerClassCode Parse( int code )
        {
            // Because undefined numbers pass through unchanged, CreateInstance returning null is
            // the real test for an unknown code.
            return ( ServerClassCode )Enum.Parse( typeof( ServerClassCode ),code.ToString() );
        }
    }

}
