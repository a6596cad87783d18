using System;
using System.Collections.Generic;
using System.Text;

namespace MIRORIA.Net
{
	/// <summary>
	/// 開拓終了待ちの解除
	/// </summary>
	public class ReqApiPioneerWait : ReqApiBase
	{
		public ReqApiPioneerWait()
		{
		}

		public override string ApiName { get { return "pioneer_wait"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	
		public int team_no { get; set; }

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
	
			return sb.ToString();
		}

		public override object[] Pack()
		{
			var list = new List<object>();
			list.AddRange(base.Pack());

			list.Add(team_no);

			return list.ToArray();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);

			team_no = Convert.ToInt32(obj[count++]);

		}
	}
}
