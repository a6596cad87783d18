/*
 * Builds the strengthen request for one unit, which carries unit_index and unit_status_id plus
 * three item slots. Each slot holds an index, a template id and a count, with the suffixes _00,
 * _01 and _02. IsValid, ToPostData, Pack and Unpack all walk the fields in the same order: base
 * part, then the unit fields, then slots 0 to 2. That order must stay aligned because Pack and
 * Unpack match values only by position. After the server replies, PostConnectProcess copies any
 * returned unit list into UnitList, so local unit data follows the result of this call.
 */
using System;
using System.Collections.Generic;
using System.Text;


namespace MIRORIA.Net
{
	/// <summary>
	/// 強化
	/// </summary>
	public class ReqApiUnitStrengthen : ReqApiBase
	{
		#region 固有プロパティ
		public override string ApiName { get { return "unit_strengthen"; } }
		/// <summary>
		/// false:final before process / true:final after process
		/// </summary>
		public override bool IsSync { get { return false; } }
		/// <summary>
		/// 値が含まれるか
		/// </summary>
		public override bool IsSecure { get { return false; } }

		/// <summary>
		/// ユニット番号
		/// </summary>
		/// <remarks>クライアント保持値</remarks>
		public int unit_index { get; set; }

		/// <summary>
		/// ユニットステータス
		/// </summary>
		/// <remarks>クライアント保持値</remarks>
		public int unit_status_id { get; set; }

		/// <summary>
		/// アイテム番号(0)
		/// </summary>
		/// <remarks>クライアント保持値</remarks>
		public int item_index_00 { get; set; }

		/// <summary>
		/// アイテムマスタID(0)
		/// </summary>
		/// <remarks>クライアント保持値</remarks>
		public int item_template_id_00 { get; set; }

		/// <summary>
		/// アイテム数(0)
		/// </summary>
		/// <remarks>クライアント保持値</remarks>
		public int item_count_00 { get; set; }

		/// <summary>
		/// アイテム番号(1)
		/// </summary>
		/// <remarks>クライアント保持値、未使用時は-1指定</remarks>
		public int item_index_01 { get; set; }

		/// <summary>
		/// アイテムマスタID(1)
		/// </summary>
		/// <remarks>クライアント保持値</remarks>
		public int item_template_id_01 { get; set; }

		/// <summary>
		/// アイテム数(1)
		/// </summary>
		/// <remarks>クライアント保持値</remarks>
		public int item_count_01 { get; set; }

		/// <summary>
		/// アイテム番号(2)
		/// </summary>
		/// <remarks>クライアント保持値、未使用時は-1指定</remarks>
		public int item_index_02 { get; set; }

		/// <summary>
		/// アイテムマスタID(2)
		/// </summary>
		/// <remarks>クライアント保持値</remarks>
		public int item_template_id_02 { get; set; }

		/// <summary>
		/// アイテム数(2)
		/// </summary>
		/// <remarks>クライアント保持値</remarks>
		public int item_count_02 { get; set; }

		#endregion


		#region コンストラクタ
		public ReqApiUnitStrengthen() : base()
		{}
		#endregion

		#region 共通処理

		/// <summary>
		/// 値が正常か検査
		/// </summary>
		/// <returns>結果(true..正常/ false..異常)</returns>
		public override bool IsValid()
		{
			// The lower bound is 0 for most fields, but -1 for item_index_01 and item_index_02.
			// This keeps the -1 value that the remarks use for an unused slot inside the allowed
			// range, while slot 0's index must be at least 0.
			if (!base.IsValid()) return false;

			// ユニット番号
			if (!IsValid_int(unit_index, true, 0, int.MaxValue)) return false;
			// ユニットステータス
			if (!IsValid_int(unit_status_id, true, 0, int.MaxValue)) return false;
			// アイテム番号(0)
			if (!IsValid_int(item_index_00, true, 0, int.MaxValue)) return false;
			// アイテムマスタID(0)
			if (!IsValid_int(item_template_id_00, true, 0, int.MaxValue)) return false;
			// アイテム数(0)
			if (!IsValid_int(item_count_00, true, 0, int.MaxValue)) return false;
			// アイテム番号(1)
			if (!IsValid_int(item_index_01, true, -1, int.MaxValue)) return false;
			// アイテムマスタID(1)
			if (!IsValid_int(item_template_id_01, true, 0, int.MaxValue)) return false;
			// アイテム数(1)
			if (!IsValid_int(item_count_01, true, 0, int.MaxValue)) return false;
			// アイテム番号(2)
			if (!IsValid_int(item_index_02, true, -1, int.MaxValue)) return false;
			// アイテムマスタID(2)
			if (!IsValid_int(item_template_id_02, true, 0, int.MaxValue)) return false;
			// アイテム数(2)
			if (!IsValid_int(item_count_02, true, 0, int.MaxValue)) return false;

			return true;
		}

		/// <summary>
		/// サーバに渡すPOSTデータを生成
		/// </summary>
		/// <returns>POSTデータ</returns>
		public override string ToPostData()
		{
			var sb = new StringBuilder();
			sb.Append(base.ToPostData());

			// The separator is written only when the base part produced text, so unit_index= can
			// start the string.
			if (sb.Length > 0) sb.Append("&");

			// ユニット番号
			sb.Append("unit_index=" + unit_index);
			// ユニットステータス
			sb.Append("&unit_status_id=" + unit_status_id);
			// アイテム番号(0)
			sb.Append("&item_index_00=" + item_index_00);
			// アイテムマスタID(0)
			sb.Append("&item_template_id_00=" + item_template_id_00);
			// アイテム数(0)
			sb.Append("&item_count_00=" + item_count_00);
			// アイテム番号(1)
			sb.Append("&item_index_01=" + item_index_01);
			// アイテムマスタID(1)
			sb.Append("&item_template_id_01=" + item_template_id_01);
			// アイテム数(1)
			sb.Append("&item_count_01=" + item_count_01);
			// アイテム番号(2)
			sb.Append("&item_index_02=" + item_index_02);
			// アイテムマスタID(2)
			sb.Append("&item_template_id_02=" + item_template_id_02);
			// アイテム数(2)
			sb.Append("&item_count_02=" + item_count_02);

			return sb.ToString();
		}

		/// <summary>
		/// APIに渡すパラメータを配列化
		/// </summary>
		/// <returns>パラメータ配列</returns>
		public override object[] Pack()
		{
			var param = new List<object>();
			// Base slots come first, followed by eleven values in declaration order. If base.Pack
			// returns m entries, unit_index is at position m and item_count_02 at position m+10.
			param.AddRange(base.Pack());

			// ユニット番号
			param.Add(unit_index);
			// ユニットステータス
			param.Add(unit_status_id);
			// アイテム番号(0)
			param.Add(item_index_00);
			// アイテムマスタID(0)
			param.Add(item_template_id_00);
			// アイテム数(0)
			param.Add(item_count_00);
			// アイテム番号(1)
			param.Add(item_index_01);
			// アイテムマスタID(1)
			param.Add(item_template_id_01);
			// アイテム数(1)
			param.Add(item_count_01);
			// アイテム番号(2)
			param.Add(item_index_02);
			// アイテムマスタID(2)
			param.Add(item_template_id_02);
			// アイテム数(2)
			param.Add(item_count_02);

			return param.ToArray();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			// Unpack reads the eleven slots after the base part in Pack's order. Starting from
			// count n, unit_index comes from obj[n], item_index_01 from obj[n+5], and count ends
			// at n+11. Null slots read as 0, and values outside the int range throw
			// OverflowException.
			base.Unpack(obj, ref count);
			// ユニット番号
			unit_index = System.Convert.ToInt32(obj[count++]);
			// ユニットステータス
			unit_status_id = System.Convert.ToInt32(obj[count++]);
			// アイテム番号(0)
			item_index_00 = System.Convert.ToInt32(obj[count++]);
			// アイテムマスタID(0)
			item_template_id_00 = System.Convert.ToInt32(obj[count++]);
			// アイテム数(0)
			item_count_00 = System.Convert.ToInt32(obj[count++]);
			// アイテム番号(1)
			item_index_01 = System.Convert.ToInt32(obj[count++]);
			// アイテムマスタID(1)
			item_template_id_01 = System.Convert.ToInt32(obj[count++]);
			// アイテム数(1)
			item_count_01 = System.Convert.ToInt32(obj[count++]);
			// アイテム番号(2)
			item_index_02 = System.Convert.ToInt32(obj[count++]);
			// アイテムマスタID(2)
			item_template_id_02 = System.Convert.ToInt32(obj[count++]);
			// アイテム数(2)
			item_count_02 = System.Convert.ToInt32(obj[count++]);
		}

        /// <summary>
        /// PostConnectProcess applies the server's reply to local state. It does nothing on an
        /// error reply. Otherwise it scans every result entry and forwards only the unit list to
        /// UnitList.
        /// </summary>
        public override void PostConnectProcess()
        {
            // Returning early on error leaves UnitList untouched, so a failed strengthen does not
            // overwrite the local unit data.
            if (Response.IsError)
            {
                return;
            }

            // Each key is examined once. Keys other than RocUnitList fall through the switch with
            // no effect.
            foreach (var key in Response.Result.Keys)
            {
                switch (key)
                {
                    case ServerClassCode.RocUnitList:
                        // The as-cast passes null to UpdateFrom when the entry under this key is
                        // not a RocUnitList.
                        UnitList.UpdateFrom(Response.Result[key] as RocUnitList);
                        break;
                }
            }
        }
		#endregion
	}
}
