/*
 * Builds the login_player_dummy request from three strings, dummy_id, language and device, placed
 * after the base fields. Each override runs the base first. Pack stores the strings directly,
 * while Unpack decodes each slot from a UTF-8 byte array in the same order.
 */
namespace MIRORIA.Net
{
	public class ReqApiLoginPlayerDummy : ReqApiBase
	{
		public ReqApiLoginPlayerDummy()
		{
		}
		public override string ApiName { get { return "login_player_dummy"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
		public string dummy_id { get; set; }
		public string language { get; set; }
		public string device { get; set; }
		#region IsValid
		public override bool IsValid()
		{
			if (!base.IsValid()) return false;
			// Each string goes through IsValid_string with true, and the first field that fails
			// stops the checks.
			if (!IsValid_string(dummy_id, true)) return false;
			if (!IsValid_string(language, true)) return false;
			if (!IsValid_string(device, true)) return false;
			return true;
		}
		#endregion
		#region ToPostData
		public override string ToPostData()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			buf.Append(base.ToPostData());
			if (buf.Length > 0) buf.Append("&");
			// With an empty base, dummy_id 'abc', language 'en' and device 'x' give
			// 'dummy_id=abc&language=en&device=x'.
			buf.Append("dummy_id=" + dummy_id);
			buf.Append("&language=" + language);
			buf.Append("&device=" + device);
			return buf.ToString();
		}
		#endregion
		#region Pack
		public override object[] Pack()
		{
			System.Collections.Generic.List<object> array = new System.Collections.Generic.List<object>();
			array.AddRange(base.Pack());
			array.Add(dummy_id);
			array.Add(language);
			array.Add(device);
			return array.ToArray();
		}
		#endregion
		#region Unpack
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			// A slot that is not a byte array becomes null through as, and GetString then throws.
			dummy_id = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
			language = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
			device = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
		}
		#endregion
	}
}
