/*
 * Requests the totals for one map, identified by map_template_id. IsValid adds a check of that id
 * against 0 to int.MaxValue to the base checks, and ToPostData appends it to the base post data.
 * After the reply, PostConnectProcess hands the RocPioneerMapTotalList result to MapList under
 * that same id; an error, a missing entry or a wrong type leaves MapList untouched.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MIRORIA.Net
{
	/// <summary>
	/// 開拓地の集計取得
	/// </summary>
	public class ReqApiPioneerMapTotalGetList : ReqApiBase
	{
		public ReqApiPioneerMapTotalGetList()
		{
		}

		/// <summary>
		/// The totals are stored under the requested map.
		/// </summary>
		public override void PostConnectProcess()
		{
			if (Response.IsError) {
				return;
			}
			if (!Response.Result.ContainsKey(ServerClassCode.RocPioneerMapTotalList)) {
				return;
			}
			var info = Response.Result[ServerClassCode.RocPioneerMapTotalList] as RocPioneerMapTotalList;
			if (info == null) {
				return;
			}
			// The map id comes from this request, not from the response.
			MapList.SetTotalList(map_template_id, info);

		}

		public override string ApiName { get { return "pioneer_map_total_get_list"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	
		public int map_template_id { get; set; }

		public override bool IsValid()
		{
			if (!base.IsValid())
			{
				return false;
			}
	
			if (!IsValid_int(map_template_id, true, 0, int.MaxValue))
			{
				return false;
			}
	
			return true;
		}

		public override string ToPostData()
		{
			var sb = new StringBuilder();
			sb.Append(base.ToPostData());

			// The ampersand is added only when the base produced text, so an empty base gives just
			// map_template_id=5 for id 5.
			if (sb.Length > 0)
			{
				sb.Append("&");
			}
			sb.Append("map_template_id=" + map_template_id);
	
			return sb.ToString();
		}
	}
}
