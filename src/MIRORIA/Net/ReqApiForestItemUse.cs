/*
 * Builds a request that carries two integers, item_index and item_template_id, after the base
 * data. IsValid, ToPostData, Pack and Unpack each handle the base part first and then these two
 * fields in that order. The packed array holds them as consecutive int slots, and the form string
 * holds them as decimal pairs.
 */
using System;
using System.Collections.Generic;
using System.Text;


namespace MIRORIA.Net
{
    /// <summary>
    /// リクエスト / おもいでの森アイテム使用
    /// </summary>
    public class ReqApiForestItemUse : ReqApiBase
    {

        #region プロパティ
        public override string ApiName { get { return "forest_item_use"; } }
        public override bool IsSync { get { return false; } }
        
        /// <summary>
        /// 直情報が含まれるか(=true/直情報はsecure系のapi内で参照[key]をキーに参照)
        /// </summary>
        public override bool IsSecure
        {
            get { return false; }
        }

        /// <summary>
        /// アイテムプレイヤー別ID
        /// </summary>
        public int item_index { get; set; }

        /// <summary>
        /// アイテムマスタID
        /// </summary>
        public int item_template_id { get; set; }

        #endregion


        #region コンストラクタ
        public ReqApiForestItemUse()
            : base() { }
        #endregion


        /// <summary>
        /// 値が正常か検査
        /// </summary>
        /// <returns>結果(true..正常/ false..異常)</returns>
        public override bool IsValid()
        {
            // After the base checks, both fields are checked with bounds of int.MinValue and
            // int.MaxValue. These bounds exclude no int, and the first failure ends validation.
            if (!base.IsValid()) { return false; }

            // アイテムプレイヤー別ID
            if (!IsValid_int(item_index, true, int.MinValue, int.MaxValue)) { return false; }

            // アイテムマスタID
            if (!IsValid_int(item_template_id, true, int.MinValue, int.MaxValue)) { return false; }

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

            // For example, item_index 4 and item_template_id 120 after a non-empty base give
            // <base>&item_index=4&item_template_id=120.
            sb.Append("item_index=" + item_index);
            sb.Append("&item_template_id=" + item_template_id);

            return sb.ToString();
        }


        /// <summary>
        /// APIに渡すパラメータを配列化
        /// </summary>
        /// <returns>パラメータ配列</returns>
        public override object[] Pack()
        {
            var l = new System.Collections.Generic.List<object>();
            // Base slots first, then item_index, then item_template_id; Unpack relies on this
            // exact order.
            l.AddRange(base.Pack());

            // アイテムプレイヤー別ID
            l.Add(item_index);

            // アイテムマスタID
            l.Add(item_template_id);

            return l.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            // If base.Unpack leaves count at n, item_index comes from obj[n] and item_template_id
            // from obj[n+1], and count ends at n+2. Null slots read as 0.
            base.Unpack(obj, ref count);

            // アイテムプレイヤー別ID
            item_index = Convert.ToInt32(obj[count++]);

            // アイテムマスタID
            item_template_id = Convert.ToInt32(obj[count++]);
        }
    }
}
