/*
 * Builds a request object for a NetCommand by using the enum's integer value as an index into a
 * table of request types. ToRequest casts the command to int and reads the Type at that position
 * in API_LIST. It then creates an instance through the type's parameterless constructor and
 * records the command on it with SetCommand before returning it. The table and the enum are linked
 * only by position. Inserting, removing or reordering an entry on either side moves every later
 * command onto a different request class. Each listed type must derive from ReqApiBase, because
 * the new object is cast to it.
 */
using System;
using MIRORIA;


namespace MIRORIA.Net
{
    /// <summary>
    /// NetCommandの拡張メソッド
    /// </summary>
    public static class NetCommandExtension
    {
        #region 値

        /// <summary>
        /// API一覧
        /// </summary>
        /// <remarks>
        /// ※順番はenum NetCommandのならび順と同じにすること
        /// </remarks>
        private static System.Type[] API_LIST =
        {
            typeof(ReqApiDummyLoginPlayer),
            typeof(ReqApiPlayerGetSync),
            typeof(ReqApiPlayerGetAsync),
            typeof(ReqApiPlayerGetInfoOther),
            typeof(ReqApiPlayerSystemGetInfo),
            typeof(ReqApiPlayerCreate),
            typeof(ReqApiTutorialStep),
            typeof(ReqApiTicketGetList),
            typeof(ReqApiItemGetList),
            typeof(ReqApiItemDelete),
            typeof(ReqApiItemUse),
            typeof(ReqApiUnitGetList),
            typeof(ReqApiUnitDelete),
            typeof(ReqApiUnitChengWeapon),
            typeof(ReqApiUnitStrengthen),
            typeof(ReqApiUnitAcquireSkill),
            typeof(ReqApiWeaponGetList),
            typeof(ReqApiWeaponRecipeGetList),
            typeof(ReqApiWeaponCreate),
            typeof(ReqApiWeaponDelete),
            typeof(ReqApiTeamGetList),
            typeof(ReqApiTeamCheng),
            typeof(ReqApiPioneerMapGetList),
            typeof(ReqApiPioneerLandmarksGetList),
            typeof(ReqApiPioneerMapTotalGetList),
            typeof(ReqApiPioneerGetList),
            typeof(ReqApiPioneerLogGetList),
            typeof(ReqApiPioneerBattleLogGetList),
            typeof(ReqApiPioneerGetLandmarksQueueList),
            typeof(ReqApiPioneerGetNormalQueueList),
            typeof(ReqApiPioneerGetCloudQueueList),
            typeof(ReqApiPioneerGetLocalNotificationQueueList),
            typeof(ReqApiPioneerGetRewardResultList),
            typeof(ReqApiPioneerGetChapterList),
            typeof(ReqApiPioneerGetActivateSkillList),
            typeof(ReqApiPioneerGetEvaluationInfo),
            typeof(ReqApiPioneerStart),
            typeof(ReqApiPioneerSelect),
            typeof(ReqApiPioneerWait),
            typeof(ReqApiPioneerContinue),
            typeof(ReqApiPioneerEnd),
            typeof(ReqApiPioneerGetRouteListTmp),
            typeof(ReqApiPioneerEndFailed),
            typeof(ReqApiPioneerUpdateQueue),
            typeof(ReqApiPioneerGachaList),
            typeof(ReqApiPioneerGachaCatch),
            typeof(ReqApiGachaUnitGetList),
            typeof(ReqApiShopGetList),
            typeof(ReqApiShopItemBuy),
            typeof(ReqApiPresentGetList),
            typeof(ReqApiPresentLogGetList),
            typeof(ReqApiPresentGain),
            typeof(ReqApiPictureBookGetList),
            typeof(ReqApiTotalGetInfo),
            typeof(ReqApiTotalUnitTribeGetList),
            typeof(ReqApiQuestGetList),
            typeof(ReqApiQuestStep),
            typeof(ReqApiQuestClear),
            typeof(ReqApiFriendGetList),
            typeof(ReqApiFriendApplication),
            typeof(ReqApiFriendAnswer),
            typeof(ReqApiFriendDeletes),
            typeof(ReqApiInviteBonusGain),
            typeof(ReqApiPresentCodeCheck),
            typeof(ReqApiSnsGainEntryPresent),
            typeof(ReqApiSnsPostMessage),
            typeof(ReqApiSnsWriteLine),
            typeof(ReqApiSnsSendMail),
            typeof(ReqApiSnsWriteReview),
            typeof(ReqApiPushNotificationUpdateDeviceToken),
            typeof(ReqApiPaymentShopGetList),
            typeof(ReqApiBridafenTmpLoginPlayer),
            typeof(ReqApiBridafenLoginPlayer),
            typeof(ReqApiBridafenTemporaryCredentialUpdate),
            typeof(ReqApiBridafenPaymentStart),
            typeof(ReqApiBridafenPaymentEnd),
            typeof(ReqApiBridafenPlayerNameGet),
            typeof(ReqApiBridafenPlayerNameSet),
            typeof(ReqApiAdBannerGetList),
            typeof(ReqApiStreamNewsGetList),
            typeof(ReqApiSystemGetServerTime),
            typeof(ReqApiSystemGetVersion),
            typeof(ReqApiOfferwallRewardEvent),
            typeof(ReqApiEventGetList),
            typeof(ReqApiEventEntry),
            typeof(ReqApiEventBonusGain),
            typeof(ReqApiForestGetList),
            typeof(ReqApiForestTutorialStep),
            typeof(ReqApiForestUnitGet),
            typeof(ReqApiForestItemGetList),
            typeof(ReqApiEventStep),
            typeof(ReqApiSystemGetCloseTime),
        };
            #endregion


        /// <summary>
        /// リクエストに変換する
        /// </summary>
        /// <returns>リクエスト</returns>
        public static ReqApiBase ToRequest(this NetCommand cmd)
        {
            // Activator.CreateInstance needs a public parameterless constructor, and each request
            // class shown here declares one that only calls base(). For example, a command whose
            // int value is 0 creates ReqApiDummyLoginPlayer, and a value of 1 creates
            // ReqApiPlayerGetSync. A value below 0, or at or past the table length, throws
            // IndexOutOfRangeException. A listed type that does not derive from ReqApiBase makes
            // the cast throw InvalidCastException.
            var ret = (ReqApiBase)Activator.CreateInstance(API_LIST[(int)cmd]);
            // The command is stored only after construction, so the constructor runs without
            // knowing which command it serves. Callers still receive an object that already
            // carries its command.
            ret.SetCommand(cmd);
            // The caller gets a new instance on every call, so no request object is shared between
            // commands.
            return ret;
        }

    }
}
