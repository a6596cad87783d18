/*
 * Sends a pioneer gacha catch request for a team, gacha slot, item template and count. It then
 * merges the units and items returned in the RocPioneerGachaCatch result into UnitList and
 * ItemList. The four ints are validated, written as form fields and packed in one fixed order, and
 * Unpack reads them back in that same order.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace MIRORIA.Net
{
	public class ReqApiPioneerGachaCatch : ReqApiBase
	{
		public ReqApiPioneerGachaCatch()
		{
		}

		public override void PostConnectProcess()
		{
			if (Response.IsError) {
				return;
			}
			if (!Response.Result.ContainsKey(ServerClassCode.RocPioneerGachaCatch)) {
				return;
			}
			// The as cast yields null for a result of another type, which ends processing without
			// updating anything.
			var info = Response.Result[ServerClassCode.RocPioneerGachaCatch] as RocPioneerGachaCatch;
			if (info == null) {
				return;
			}
			UnitList.UpdateFrom(info.UnitList);
			ItemList.UpdateFrom(info.ItemList);

		}

		public override string ApiName { get { return "pioneer_gacha_catch"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	
		public int team_no { get; set; }
		public int pioneer_gacha_index { get; set; }
		public int item_template_id { get; set; }
		public int item_count { get; set; }

		public override bool IsValid()
		{
			if (!base.IsValid())
			{
				return false;
			}
	
			if (!IsValid_int(team_no, true, 0, 2))
			{
				return false;
			}
			// Only team_no is narrowed, to bounds 0 and 2; the other three fields are given the
			// full int range.
			if (!IsValid_int(pioneer_gacha_index, true, Int32.MinValue, Int32.MaxValue))
			{
				return false;
			}
			if (!IsValid_int(item_template_id, true, Int32.MinValue, Int32.MaxValue))
			{
				return false;
			}
			if (!IsValid_int(item_count, true, Int32.MinValue, Int32.MaxValue))
			{
				return false;
			}
	
			return true;
		}

		public override string ToPostData()
		{
			var sb = new StringBuilder();
			sb.Append(base.ToPostData());


			if (sb.Length > 0)
			{
				sb.Append("&");
			}
			sb.Append("team_no=" + team_no);
			sb.Append("&pioneer_gacha_index=" + pioneer_gacha_index);
			sb.Append("&item_template_id=" + item_template_id);
			sb.Append("&item_count=" + item_count);
	
			return sb.ToString();
		}

		public override object[] Pack()
		{
			var list = new List<object>();
			list.AddRange(base.Pack());

			list.Add(team_no);
			list.Add(pioneer_gacha_index);
			list.Add(item_template_id);
			list.Add(item_count);

			return list.ToArray();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);

			// Reads must follow the Pack order exactly: team, gacha index, template id, count.
			// Each read advances count by one.
			team_no = Convert.ToInt32(obj[count++]);
			pioneer_gacha_index = Convert.ToInt32(obj[count++]);
			item_template_id = Convert.ToInt32(obj[count++]);
			item_count = Convert.ToInt32(obj[count++]);

		}
	}
}
