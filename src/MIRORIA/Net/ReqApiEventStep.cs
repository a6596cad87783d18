/*
 * Builds a request that carries one integer, event_id, after the base data. IsValid, ToPostData,
 * Pack and Unpack follow the base-first order. Its layout matches the event entry request, and
 * only ApiName differs.
 */
using System;
using System.Collections.Generic;
using System.Text;


namespace MIRORIA.Net
{
    /// <summary>
    /// リクエスト / イベントステップ
    /// </summary>
    public class ReqApiEventStep : ReqApiBase
    {

        #region プロパティ
        public override string ApiName { get { return "event_step"; } }
        public override bool IsSync { get { return false; } }
        
        /// <summary>
        /// 直情報が含まれるか(=true/直情報はsecure系のapi内で参照[key]をキーに参照)
        /// </summary>
        public override bool IsSecure
        {
            get { return false; }
        }

        /// <summary>
        /// イベントID
        /// </summary>
        public int event_id { get; set; }

        #endregion


        #region コンストラクタ
        public ReqApiEventStep()
            : base() { }
        #endregion


        /// <summary>
        /// 値が正常か検査
        /// </summary>
        /// <returns>結果(true..正常/ false..異常)</returns>
        public override bool IsValid()
        {
            // After the base checks, event_id is checked with bounds covering the whole int range,
            // so the bounds themselves exclude nothing.
            if (!base.IsValid()) { return false; }

            // イベントID
            if (!IsValid_int(event_id, true, int.MinValue, int.MaxValue)) { return false; }

            return true;
        }


        /// <summary>
        /// サーバに渡すPOSTデータを生成
        /// </summary>
        /// <returns>POSTデータ</returns>
        public override string ToPostData()
        {
            var sb = new System.Text.StringBuilder();
            sb.Append(base.ToPostData());

            if (sb.Length > 0)
            {
                sb.Append("&");
            }

            // The id is written as decimal text after the optional separator, for example
            // event_id=3.
            sb.Append("event_id=" + event_id);

            return sb.ToString();
        }


        /// <summary>
        /// APIに渡すパラメータを配列化
        /// </summary>
        /// <returns>パラメータ配列</returns>
        public override object[] Pack()
        {
            var l = new System.Collections.Generic.List<object>();
            l.AddRange(base.Pack());

            // イベントID
            l.Add(event_id);

            return l.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            // Convert.ToInt32 reads the slot directly after the base slots and advances count by
            // one. A null slot gives 0, and an out-of-range value throws OverflowException.
            base.Unpack(obj, ref count);

            // イベントID
            event_id = Convert.ToInt32(obj[count++]);
        }
    }
}
