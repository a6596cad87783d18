/*
 * Describes a request with no parameters of its own that reports IsSync and IsSecure as false, so
 * only the base part is validated, posted and packed.
 */
namespace MIRORIA.Net
{
    /// <summary>
    /// リクエスト / イベントリスト
    /// </summary>
    public class ReqApiEventGetList : ReqApiBase
    {

        #region プロパティ
        public override string ApiName { get { return "event_get_list"; } }
        public override bool IsSync { get { return false; } }
        
        /// <summary>
        /// 直情報が含まれるか(=true/直情報はsecure系のapi内で参照[key]をキーに参照)
        /// </summary>
        public override bool IsSecure
        {
            get { return false; }
        }

        #endregion


        #region コンストラクタ
        public ReqApiEventGetList()
            : base() { }
        #endregion

    }
}
