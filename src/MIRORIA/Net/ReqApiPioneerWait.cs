namespace MIRORIA.Net
{
	/// <summary>
	/// 開拓終了待ちの解除
	/// The team comes home with its finds, as a withdrawal does: the reply is stored as
	/// ReqApiPioneerEndFailed stores it, with the run's log and its catch, under the requested team.
	/// </summary>
	public class ReqApiPioneerWait : ReqApiPioneerEndFailed
	{
		public ReqApiPioneerWait()
		{
		}

		public override void PostConnectProcess()
		{
			base.PostConnectProcess();

			if (!Response.IsError && Response.Result.ContainsKey(ServerClassCode.RocPioneerGachaList))
			{
				TeamList.SetPioneerGachaList(team_no, Response.Result[ServerClassCode.RocPioneerGachaList] as RocPioneerGachaList);
			}

			if (!Response.IsError && Response.Result.ContainsKey(ServerClassCode.RocPioneerLogList))
			{
				TeamList.SetLogList(team_no, Response.Result[ServerClassCode.RocPioneerLogList] as RocPioneerLogList);
			}
		}

		public override string ApiName { get { return "pioneer_wait"; } }
	}
}
