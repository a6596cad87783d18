/*
 * Builds a request that carries four integers: type, all_flag, event_id and event_index. Every
 * path handles the base part first and then these four in the same order. IsValid checks them,
 * ToPostData writes them as form pairs, Pack places them in four slots, and Unpack reads those
 * slots back with Convert.ToInt32. The order must match across Pack and Unpack, because the slots
 * are identified only by position.
 */
using System;
using System.Collections.Generic;
using System.Text;


namespace MIRORIA.Net
{
    /// <summary>
    /// リクエスト / イベントボーナス取得
    /// </summary>
    public class ReqApiEventBonusGain : ReqApiBase
    {

        #region プロパティ
        public override string ApiName { get { return "event_bonus_gain"; } }
        public override bool IsSync { get { return false; } }
        
        /// <summary>
        /// 直情報が含まれるか(=true/直情報はsecure系のapi内で参照[key]をキーに参照)
        /// </summary>
        public override bool IsSecure
        {
            get { return false; }
        }

        /// <summary>
        /// 報酬の種類
        /// </summary>
        public int type { get; set; }

        /// <summary>
        /// 一括フラグ
        /// </summary>
        public int all_flag { get; set; }

        /// <summary>
        /// イベントID
        /// </summary>
        public int event_id { get; set; }

        /// <summary>
        /// 報酬の番号
        /// </summary>
        public int event_index { get; set; }

        #endregion


        #region コンストラクタ
        public ReqApiEventBonusGain()
            : base() { }
        #endregion


        /// <summary>
        /// 値が正常か検査
        /// </summary>
        /// <returns>結果(true..正常/ false..異常)</returns>
        public override bool IsValid()
        {
            // Each of the four fields is checked with bounds of int.MinValue and int.MaxValue.
            // These bounds span every int, so they exclude no value, and the first failing check
            // ends validation.
            if (!base.IsValid()) { return false; }

            // 報酬の種類
            if (!IsValid_int(type, true, int.MinValue, int.MaxValue)) { return false; }

            // 一括フラグ
            if (!IsValid_int(all_flag, true, int.MinValue, int.MaxValue)) { return false; }

            // イベントID
            if (!IsValid_int(event_id, true, int.MinValue, int.MaxValue)) { return false; }

            // 報酬の番号
            if (!IsValid_int(event_index, true, int.MinValue, int.MaxValue)) { return false; }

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

            // The & is written only after a non-empty base part, so the pair list stays joined
            // correctly when the base writes nothing.
            if (sb.Length > 0)
            {
                sb.Append("&");
            }

            // For example, type 1, all_flag 0, event_id 5 and event_index 2 after a non-empty base
            // give <base>&type=1&all_flag=0&event_id=5&event_index=2.
            sb.Append("type=" + type);
            sb.Append("&all_flag=" + all_flag);
            sb.Append("&event_id=" + event_id);
            sb.Append("&event_index=" + event_index);

            return sb.ToString();
        }


        /// <summary>
        /// APIに渡すパラメータを配列化
        /// </summary>
        /// <returns>パラメータ配列</returns>
        public override object[] Pack()
        {
            var l = new System.Collections.Generic.List<object>();
            // Base slots come first, followed by type, all_flag, event_id and event_index, in the
            // order that Unpack reads them.
            l.AddRange(base.Pack());

            // 報酬の種類
            l.Add(type);

            // 一括フラグ
            l.Add(all_flag);

            // イベントID
            l.Add(event_id);

            // 報酬の番号
            l.Add(event_index);

            return l.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            // If base.Unpack leaves count at n, type comes from obj[n] and event_index from
            // obj[n+3], and count ends at n+4. A null slot reads as 0, and a value outside the int
            // range throws OverflowException.
            base.Unpack(obj, ref count);

            // 報酬の種類
            type = Convert.ToInt32(obj[count++]);

            // 一括フラグ
            all_flag = Convert.ToInt32(obj[count++]);

            // イベントID
            event_id = Convert.ToInt32(obj[count++]);

            // 報酬の番号
            event_index = Convert.ToInt32(obj[count++]);
        }
    }
}
