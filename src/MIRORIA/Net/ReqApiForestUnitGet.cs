/*
 * Describes the forest_unit_get request, which carries one string, forest_unit_index, on top of
 * whatever ReqApiBase contributes. IsValid, ToPostData, Pack and Unpack each run the base version
 * first and then handle this field, so the base fields always lead in both the form body and the
 * packed array.
 */
namespace MIRORIA.Net
{
	public class ReqApiForestUnitGet : ReqApiBase
	{
		public ReqApiForestUnitGet()
		{
		}
		public override string ApiName { get { return "forest_unit_get"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
		public string forest_unit_index { get; set; }
		#region IsValid
		public override bool IsValid()
		{
			if (!base.IsValid()) return false;
			if (!IsValid_string(forest_unit_index, true)) return false;
			return true;
		}
		#endregion
		#region ToPostData
		public override string ToPostData()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			buf.Append(base.ToPostData());
			// The separator is added only when the base produced text, so an empty base yields
			// 'forest_unit_index=...' with no leading ampersand.
			if (buf.Length > 0) buf.Append("&");
			buf.Append("forest_unit_index=" + forest_unit_index);
			return buf.ToString();
		}
		#endregion
		#region Pack
		public override object[] Pack()
		{
			System.Collections.Generic.List<object> array = new System.Collections.Generic.List<object>();
			array.AddRange(base.Pack());
			array.Add(forest_unit_index);
			return array.ToArray();
		}
		#endregion
		#region Unpack
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			forest_unit_index = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
		}
		#endregion
	}
}
