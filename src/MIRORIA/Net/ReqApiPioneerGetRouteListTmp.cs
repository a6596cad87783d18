/*
 * Builds the pioneer_get_route_list_tmp request with map_template_id, offset and num, all ints
 * after the base fields. ToPostData, Pack and Unpack share that order, and Unpack relies on it as
 * it advances count one slot per field.
 */
namespace MIRORIA.Net
{
	public class ReqApiPioneerGetRouteListTmp : ReqApiBase
	{
		public ReqApiPioneerGetRouteListTmp()
		{
		}
		public override string ApiName { get { return "pioneer_get_route_list_tmp"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
		public int map_template_id { get; set; }
		public int offset { get; set; }
		public int num { get; set; }
		#region IsValid
		public override bool IsValid()
		{
			if (!base.IsValid()) return false;
			// No bounds narrower than the int range are passed, so these bounds do not exclude a
			// negative offset or num.
			if (!IsValid_int(map_template_id, true, int.MinValue, int.MaxValue)) return false;
			if (!IsValid_int(offset, true, int.MinValue, int.MaxValue)) return false;
			if (!IsValid_int(num, true, int.MinValue, int.MaxValue)) return false;
			return true;
		}
		#endregion
		#region ToPostData
		public override string ToPostData()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			buf.Append(base.ToPostData());
			if (buf.Length > 0) buf.Append("&");
			// For example, map 12, offset 0 and num 50 with an empty base give
			// 'map_template_id=12&offset=0&num=50'.
			buf.Append("map_template_id=" + map_template_id);
			buf.Append("&offset=" + offset);
			buf.Append("&num=" + num);
			return buf.ToString();
		}
		#endregion
		#region Pack
		public override object[] Pack()
		{
			System.Collections.Generic.List<object> array = new System.Collections.Generic.List<object>();
			array.AddRange(base.Pack());
			array.Add(map_template_id);
			array.Add(offset);
			array.Add(num);
			return array.ToArray();
		}
		#endregion
		#region Unpack
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			map_template_id = System.Convert.ToInt32(obj[count++]);
			offset = System.Convert.ToInt32(obj[count++]);
			num = System.Convert.ToInt32(obj[count++]);
		}
		#endregion
	}
}
