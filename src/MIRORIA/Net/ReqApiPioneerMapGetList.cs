/*
 * Names the pioneer_map_get_list API, adds no parameters of its own, and reports IsSync and
 * IsSecure as false.
 */
namespace MIRORIA.Net
{
	/// <summary>
	/// 開拓地一覧取得
	/// </summary>
	public class ReqApiPioneerMapGetList : ReqApiBase
	{
		public ReqApiPioneerMapGetList()
		{
		}

		public override string ApiName { get { return "pioneer_map_get_list"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	}
}
