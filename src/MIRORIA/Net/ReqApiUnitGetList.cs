/*
 * Names the unit_get_list API, adds no parameters or reply handling, and reports IsSync and
 * IsSecure as false.
 */
namespace MIRORIA.Net
{
	/// <summary>
	/// 所持ユニット一覧取得
	/// </summary>
	public class ReqApiUnitGetList : ReqApiBase
	{
		public ReqApiUnitGetList()
		{
		}

		public override string ApiName { get { return "unit_get_list"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	}
}
