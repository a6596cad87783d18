/*
 * Names the weapon_recipe_get_list API with no parameters or reply handling of its own; IsSync and
 * IsSecure are false.
 */
namespace MIRORIA.Net
{
	/// <summary>
	/// 所持レシピ一覧取得
	/// </summary>
	public class ReqApiWeaponRecipeGetList : ReqApiBase
	{
		public ReqApiWeaponRecipeGetList()
		{
		}

		public override string ApiName { get { return "weapon_recipe_get_list"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	}
}
