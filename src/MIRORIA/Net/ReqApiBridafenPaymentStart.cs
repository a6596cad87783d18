/*
 * Builds a request that carries one integer, shop_item_id, after the base data. The value passes
 * through IsValid, ToPostData, Pack and Unpack in the same base-first order. It travels as an int
 * in the packed array and as decimal text in the form string. Pack and Unpack must keep it in the
 * slot directly after the base slots.
 */
using System;
using System.Collections.Generic;
using System.Text;


namespace MIRORIA.Net
{
    /// <summary>
    /// リクエスト / 課金開始
    /// </summary>
    public class ReqApiBridafenPaymentStart : ReqApiBase
    {

        #region プロパティ
        public override string ApiName { get { return "bridafen_payment_start"; } }
        public override bool IsSync { get { return false; } }
        
        /// <summary>
        /// 直情報が含まれるか(=true/直情報はsecure系のapi内で参照[key]をキーに参照)
        /// </summary>
        public override bool IsSecure
        {
            get { return false; }
        }

        /// <summary>
        /// 商品ID
        /// </summary>
        public int shop_item_id { get; set; }

        #endregion


        #region コンストラクタ
        public ReqApiBridafenPaymentStart()
            : base() { }
        #endregion


        /// <summary>
        /// 値が正常か検査
        /// </summary>
        /// <returns>結果(true..正常/ false..異常)</returns>
        public override bool IsValid()
        {
            // After the base checks, shop_item_id is checked with bounds of int.MinValue and
            // int.MaxValue. These bounds span every int, so by themselves they exclude no value.
            if (!base.IsValid()) { return false; }

            // 商品ID
            if (!IsValid_int(shop_item_id, true, int.MinValue, int.MaxValue)) { return false; }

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

            // Concatenation writes the int as decimal text, so a value of 12 gives
            // shop_item_id=12.
            sb.Append("shop_item_id=" + shop_item_id);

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

            // 商品ID
            l.Add(shop_item_id);

            return l.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            // Convert.ToInt32 reads the slot after the base part. It accepts any convertible
            // numeric type, returns 0 for a null slot, and throws OverflowException for a value
            // outside the int range.
            base.Unpack(obj, ref count);

            // 商品ID
            shop_item_id = Convert.ToInt32(obj[count++]);
        }
    }
}
