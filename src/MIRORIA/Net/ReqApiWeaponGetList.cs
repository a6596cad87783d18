/*
 * Names the weapon_get_list API with no parameters or reply handling of its own; IsSync and
 * IsSecure are false.
 */
namespace MIRORIA.Net
{
	/// <summary>
	/// 所持装備一覧取得
	/// </summary>
	public class ReqApiWeaponGetList : ReqApiBase
	{
		public ReqApiWeaponGetList()
		{
		}

		public override string ApiName { get { return "weapon_get_list"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	}
}
