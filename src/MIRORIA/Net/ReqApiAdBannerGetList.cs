/*
 * Describes a request with no parameters of its own whose overrides report IsSync as false and
 * IsSecure as true, so it carries only the base data.
 */
namespace MIRORIA.Net
{
    /// <summary>
    /// リクエスト / アドバナーリスト
    /// </summary>
    public class ReqApiAdBannerGetList : ReqApiBase
    {

        #region プロパティ
        public override string ApiName { get { return "ad_banner_get_list"; } }
        public override bool IsSync { get { return false; } }
        public override bool IsSecure { get { return true; } }
        #endregion


        #region コンストラクタ
        public ReqApiAdBannerGetList()
            : base() { }
        #endregion

    }
}
