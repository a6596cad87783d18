/*
 * Fetches the landmark list and link landmark list for one map, and stores each in MapList under
 * the map_template_id that was sent. The two keys are handled independently, so a reply may update
 * either, both or neither, and an error reply updates nothing.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace MIRORIA.Net
{
	public class ReqApiPioneerLandmarksGetList : ReqApiBase
	{
		public ReqApiPioneerLandmarksGetList()
		{
		}

		public override void PostConnectProcess()
		{
			if (Response.IsError) {
				return;
			}
			if (Response.Result.ContainsKey(ServerClassCode.RocPioneerLandmarksList)) {
				// The cast is not null-checked, so a value of another type is passed on as null.
				MapList.SetLandmarkList(map_template_id, Response.Result[ServerClassCode.RocPioneerLandmarksList] as RocPioneerLandmarksList);
			}
			if (Response.Result.ContainsKey(ServerClassCode.RocPioneerLinkLandmarkList)) {
				MapList.SetLinkLandmarkList(map_template_id, Response.Result[ServerClassCode.RocPioneerLinkLandmarkList] as RocPioneerLinkLandmarkList);
			}

		}

		public override string ApiName { get { return "pioneer_landmarks_get_list"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	
		public int map_template_id { get; set; }

		public override bool IsValid()
		{
			if (!base.IsValid())
			{
				return false;
			}
	
			// Passes 0 as the lower bound, rather than the Int32.MinValue used by the team checks
			// in other requests.
			if (!IsValid_int(map_template_id, true, 0, Int32.MaxValue))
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
			// With base fields a=1 and map 9, the body becomes a=1&map_template_id=9.
			sb.Append("map_template_id=" + map_template_id);
	
			return sb.ToString();
		}

		public override object[] Pack()
		{
			var list = new List<object>();
			list.AddRange(base.Pack());

			list.Add(map_template_id);

			return list.ToArray();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);

			// Must stay in step with Pack, which adds only this one field after the base slots.
			map_template_id = Convert.ToInt32(obj[count++]);

		}
	}
}
