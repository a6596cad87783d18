/*
 * Fetches evaluation info for one team and stores it in TeamList under team_number. The update is
 * skipped on an error reply or when the evaluation key is absent.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace MIRORIA.Net
{
	public class ReqApiPioneerGetEvaluationInfo : ReqApiBase
	{
		public ReqApiPioneerGetEvaluationInfo()
		{
		}

		public override void PostConnectProcess()
		{
			if (Response.IsError) {
				return;
			}
			if (!Response.Result.ContainsKey(ServerClassCode.RocPioneerEvaluationInfo)) {
				return;
			}
			// The cast value is passed on without a null check, so a result of another type
			// reaches TeamList as null.
			TeamList.SetEvaluationInfo(team_number, Response.Result[ServerClassCode.RocPioneerEvaluationInfo] as RocPioneerEvaluationInfo);

		}

		public override string ApiName { get { return "pioneer_get_evaluation_info"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	
		public int team_number { get; set; }

		public override bool IsValid()
		{
			if (!base.IsValid())
			{
				return false;
			}
	
			// team_number is accepted over the full int range.
			if (!IsValid_int(team_number, true, Int32.MinValue, Int32.MaxValue))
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
			// The ampersand is added only when base fields exist; with none, the body is just
			// team_number=3 for team 3.
			sb.Append("team_number=" + team_number);
	
			return sb.ToString();
		}

		public override object[] Pack()
		{
			var list = new List<object>();
			list.AddRange(base.Pack());

			list.Add(team_number);

			return list.ToArray();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);

			// Reads the single slot that Pack appended after the base class's slots.
			team_number = Convert.ToInt32(obj[count++]);

		}
	}
}
