/*
 * Builds the item_use request from the item_index, item_template_id and item_count of an item plus
 * a unit_index, all ints after the base fields. Pack and Unpack share the order base, item_index,
 * item_template_id, item_count, unit_index, and Unpack moves count one slot per field. A new field
 * therefore has to go in at the same position in both.
 */
namespace MIRORIA.Net
{
	public class ReqApiItemUse : ReqApiBase
	{
		public ReqApiItemUse()
		{
		}
		public override string ApiName { get { return "item_use"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
		public int item_index { get; set; }
		public int item_template_id { get; set; }
		public int item_count { get; set; }
		public int unit_index { get; set; }
		#region IsValid
		public override bool IsValid()
		{
			if (!base.IsValid()) return false;
			if (!IsValid_int(item_index, true, int.MinValue, int.MaxValue)) return false;
			if (!IsValid_int(item_template_id, true, int.MinValue, int.MaxValue)) return false;
			if (!IsValid_int(item_count, true, int.MinValue, int.MaxValue)) return false;
			// Only unit_index gets a lower bound of -1 instead of int.MinValue; the other three
			// fields get the full int range.
			if (!IsValid_int(unit_index, true, -1, int.MaxValue)) return false;
			return true;
		}
		#endregion
		#region ToPostData
		public override string ToPostData()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			buf.Append(base.ToPostData());
			if (buf.Length > 0) buf.Append("&");
			buf.Append("item_index=" + item_index);
			buf.Append("&item_template_id=" + item_template_id);
			buf.Append("&item_count=" + item_count);
			// With an empty base and unit_index -1, the body ends '...&item_count=1&unit_index=-1'
			// when item_count is 1.
			buf.Append("&unit_index=" + unit_index);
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
			array.Add(unit_index);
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
			unit_index = System.Convert.ToInt32(obj[count++]);
		}
		#endregion
	}
}
