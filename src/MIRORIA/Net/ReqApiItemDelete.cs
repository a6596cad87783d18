/*
 * Builds the item_delete request, which identifies an item by item_index and item_template_id and
 * gives an item_count, all ints placed after the base fields. IsValid, ToPostData, Pack and Unpack
 * each call the base first and then handle these three in the same order, which Unpack depends on
 * as it advances count.
 */
namespace MIRORIA.Net
{
	public class ReqApiItemDelete : ReqApiBase
	{
		public ReqApiItemDelete()
		{
		}
		public override string ApiName { get { return "item_delete"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
		public int item_index { get; set; }
		public int item_template_id { get; set; }
		public int item_count { get; set; }
		#region IsValid
		public override bool IsValid()
		{
			if (!base.IsValid()) return false;
			// All three fields are given the full int range as bounds, so nothing here limits
			// item_count to positive values.
			if (!IsValid_int(item_index, true, int.MinValue, int.MaxValue)) return false;
			if (!IsValid_int(item_template_id, true, int.MinValue, int.MaxValue)) return false;
			if (!IsValid_int(item_count, true, int.MinValue, int.MaxValue)) return false;
			return true;
		}
		#endregion
		#region ToPostData
		public override string ToPostData()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			buf.Append(base.ToPostData());
			if (buf.Length > 0) buf.Append("&");
			// For example, index 3, template 100 and count 2 with an empty base give
			// 'item_index=3&item_template_id=100&item_count=2'.
			buf.Append("item_index=" + item_index);
			buf.Append("&item_template_id=" + item_template_id);
			buf.Append("&item_count=" + item_count);
			return buf.ToString();
		}
		#endregion
		#region Pack
		public override object[] Pack()
		{
			System.Collections.Generic.List<object> array = new System.Collections.Generic.List<object>();
			array.AddRange(base.Pack());
			array.Add(item_index);
			array.Add(item_template_id);
			array.Add(item_count);
			return array.ToArray();
		}
		#endregion
		#region Unpack
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			item_index = System.Convert.ToInt32(obj[count++]);
			item_template_id = System.Convert.ToInt32(obj[count++]);
			item_count = System.Convert.ToInt32(obj[count++]);
		}
		#endregion
	}
}
