/*
 * Request to craft equipment from a recipe, posting recipe_id and create_count after the base data
 * once both are range-checked by IsValid.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MIRORIA.Net
{
	/// <summary>
	/// 装備作成
	/// </summary>
	public class ReqApiWeaponCreate : ReqApiBase
	{
		public ReqApiWeaponCreate()
		{
		}

		public override string ApiName { get { return "weapon_create"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	
		public int recipe_id { get; set; }
		public int create_count { get; set; }

		public override bool IsValid()
		{
			if (!base.IsValid())
			{
				return false;
			}
	
			if (!IsValid_int(recipe_id, true, 0, int.MaxValue))
			{
				return false;
			}
			// The count range starts at 1, so a request for zero items fails validation, while
			// recipe id 0 passes.
			if (!IsValid_int(create_count, true, 1, int.MaxValue))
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
			// Recipe 4 with count 3 adds recipe_id=4&create_count=3 to the body.
			sb.Append("recipe_id=" + recipe_id);
			sb.Append("&create_count=" + create_count);
	
			return sb.ToString();
		}
	}
}
