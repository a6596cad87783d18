/*
 * Names the team_get_list API with no parameters of its own; IsSync and IsSecure are false.
 */
namespace MIRORIA.Net
{
	/// <summary>
	/// チーム一覧取得
	/// </summary>
	public class ReqApiTeamGetList : ReqApiBase
	{
		public ReqApiTeamGetList()
		{
		}

		public override string ApiName { get { return "team_get_list"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	}
}
