/*
 * Builds the offerwall_reward_event request from eight string fields describing an offerwall
 * reward. Unlike the other requests here, it overrides ToURLQuery rather than ToPostData, so these
 * fields are added to a query string built on top of the base query. Pack and Unpack still carry
 * all eight after the base fields, in the order app_id, user_id, ad_type, ad_id, frame_id,
 * reward_tier, clicked_at, request_id.
 */
namespace MIRORIA.Net
{
	public class ReqApiOfferwallRewardEvent : ReqApiBase
	{
		public ReqApiOfferwallRewardEvent()
		{
		}
		public override string ApiName { get { return "offerwall_reward_event"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
		public string app_id { get; set; }
		public string user_id { get; set; }
		public string ad_type { get; set; }
		public string ad_id { get; set; }
		public string frame_id { get; set; }
		public string reward_tier { get; set; }
		public string clicked_at { get; set; }
		public string request_id { get; set; }
		#region IsValid
		public override bool IsValid()
		{
			if (!base.IsValid()) return false;
			// All eight fields pass through IsValid_string with true, checked in declaration
			// order, and the first failure returns false.
			if (!IsValid_string(app_id, true)) return false;
			if (!IsValid_string(user_id, true)) return false;
			if (!IsValid_string(ad_type, true)) return false;
			if (!IsValid_string(ad_id, true)) return false;
			if (!IsValid_string(frame_id, true)) return false;
			if (!IsValid_string(reward_tier, true)) return false;
			if (!IsValid_string(clicked_at, true)) return false;
			if (!IsValid_string(request_id, true)) return false;
			return true;
		}
		#endregion
		#region ToURLQuery
		public override string ToURLQuery()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			buf.Append(base.ToURLQuery());
			// If the base query is empty the string starts with '?'; otherwise the fields are
			// joined to it with '&'. For example, an empty base with app_id 'a' and user_id 'u'
			// starts the result '?app_id=a&user_id=u'.
			if (buf.Length > 0) buf.Append("&"); else buf.Append("?");
			buf.Append("app_id=" + app_id);
			buf.Append("&user_id=" + user_id);
			buf.Append("&ad_type=" + ad_type);
			buf.Append("&ad_id=" + ad_id);
			buf.Append("&frame_id=" + frame_id);
			buf.Append("&reward_tier=" + reward_tier);
			buf.Append("&clicked_at=" + clicked_at);
			buf.Append("&request_id=" + request_id);
			return buf.ToString();
		}
		#endregion
		#region Pack
		public override object[] Pack()
		{
			System.Collections.Generic.List<object> array = new System.Collections.Generic.List<object>();
			array.AddRange(base.Pack());
			array.Add(app_id);
			array.Add(user_id);
			array.Add(ad_type);
			array.Add(ad_id);
			array.Add(frame_id);
			array.Add(reward_tier);
			array.Add(clicked_at);
			array.Add(request_id);
			return array.ToArray();
		}
		#endregion
		#region Unpack
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			// Each slot must hold UTF-8 bytes. Anything else becomes null through as, and
			// GetString then throws, so the later fields are never read.
			app_id = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
			user_id = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
			ad_type = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
			ad_id = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
			frame_id = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
			reward_tier = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
			clicked_at = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
			request_id = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
		}
		#endregion
	}
}
