/*
 * Builds a request that sends a single order_id string after the base data. IsValid, ToPostData,
 * Pack and Unpack each handle the base part first and then order_id. As a result, order_id sits
 * directly after the base data in both the form string and the packed array.
 */
using System.Collections.Generic;
using System.Text;


namespace MIRORIA.Net
{
    /// <summary>
    /// リクエスト / 課金終了
    /// </summary>
    public class ReqApiBridafenPaymentEnd : ReqApiBase
    {

        #region プロパティ
        public override string ApiName { get { return "bridafen_payment_end"; } }
        public override bool IsSync { get { return false; } }
        
        /// <summary>
        /// 直情報が含まれるか(=true/直情報はsecure系のapi内で参照[key]をキーに参照)
        /// </summary>
        public override bool IsSecure
        {
            get { return false; }
        }

        /// <summary>
        /// オーダーID
        /// </summary>
        public string order_id { get; set; }

        #endregion


        #region コンストラクタ
        public ReqApiBridafenPaymentEnd()
            : base() { }
        #endregion


        /// <summary>
        /// 値が正常か検査
        /// </summary>
        /// <returns>結果(true..正常/ false..異常)</returns>
        public override bool IsValid()
        {
            if (!base.IsValid()) { return false; }

            // オーダーID
            if (!IsValid_string(order_id, true)) { return false; }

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

            // The & is written only after a non-empty base part, so the pair list never begins
            // with a separator.
            if (sb.Length > 0)
            {
                sb.Append("&");
            }

            // With a non-empty base part the result looks like <base>&order_id=<value>. A null
            // order_id leaves order_id= at the end.
            sb.Append("order_id=" + order_id);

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

            // オーダーID
            l.Add(order_id);

            return l.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            // Once the base part has been read, order_id is decoded as UTF-8 from the next slot
            // and count moves one further. A slot that is not byte[] becomes null and makes
            // GetString throw.
            base.Unpack(obj, ref count);

            // オーダーID
            order_id = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
        }
    }
}
