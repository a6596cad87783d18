/*
 * Request to sell equipment, posting weapon_index, weapon_id and weapon_count after the base data;
 * IsValid checks them in that order and stops at the first out-of-range value.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MIRORIA.Net
{
	/// <summary>
	/// 装備売却
	/// </summary>
	public class ReqApiWeaponDelete : ReqApiBase
	{
		public ReqApiWeaponDelete()
		{
		}

		public override string ApiName { get { return "weapon_delete"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	
		public int weapon_index { get; set; }
		public int weapon_id { get; set; }
		public int weapon_count { get; set; }

		public override bool IsValid()
		{
			if (!base.IsValid())
			{
				return false;
			}
	
			if (!IsValid_int(weapon_index, true, 0, int.MaxValue))
			{
				return false;
			}
			if (!IsValid_int(weapon_id, true, 0, int.MaxValue))
			{
				return false;
			}
			// Index and id may be 0, but the count must be at least 1.
			if (!IsValid_int(weapon_count, true, 1, int.MaxValue))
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
			// Selling one of weapon 9 at index 2 adds weapon_index=2&weapon_id=9&weapon_count=1.
			sb.Append("weapon_index=" + weapon_index);
			sb.Append("&weapon_id=" + weapon_id);
			sb.Append("&weapon_count=" + weapon_count);
	
			return sb.ToString();
		}
	}
}
