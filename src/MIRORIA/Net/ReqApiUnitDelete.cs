/*
 * Request for a unit sale: IsValid checks unit_index and unit_status_id against 0 to int.MaxValue,
 * and ToPostData appends both after the base data.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MIRORIA.Net
{
	/// <summary>
	/// ユニット売却
	/// </summary>
	public class ReqApiUnitDelete : ReqApiBase
	{
		public ReqApiUnitDelete()
		{
		}

		public override string ApiName { get { return "unit_delete"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	
		public int unit_index { get; set; }
		public int unit_status_id { get; set; }

		public override bool IsValid()
		{
			if (!base.IsValid())
			{
				return false;
			}
	
			if (!IsValid_int(unit_index, true, 0, int.MaxValue))
			{
				return false;
			}
			if (!IsValid_int(unit_status_id, true, 0, int.MaxValue))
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
			// With index 5 and status id 20 the body gains unit_index=5&unit_status_id=20, after
			// an ampersand only if the base data is non-empty.
			sb.Append("unit_index=" + unit_index);
			sb.Append("&unit_status_id=" + unit_status_id);
	
			return sb.ToString();
		}
	}
}
