namespace MIRORIA.Net
{
    /// <summary>
    /// リクエスト / おもいでの森チュートリアル
    /// </summary>
    public class ReqApiForestTutorialStep : ReqApiBase
    {

        #region プロパティ
        /// <summary>
        /// Endpoint name for the forest tutorial step; it adds no fields.
        /// </summary>
        public override string ApiName { get { return "forest_tutorial_step"; } }
        public override bool IsSync { get { return false; } }
        
        /// <summary>
        /// 直情報が含まれるか(=true/直情報はsecure系のapi内で参照[key]をキーに参照)
        /// </summary>
        public override bool IsSecure
        {
            // Returns false, so this request is not marked as carrying direct information.
            get { return false; }
        }

        #endregion


        #region コンストラクタ
        public ReqApiForestTutorialStep()
            : base() { }
        #endregion

    }
}
