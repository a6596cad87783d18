/*
 * Posts unit_index, set_weapon_pos, set_weapon_id and delete_weapon_id for an equipment change,
 * after the base data. IsValid checks each value against its range in declaration order and stops
 * at the first failure.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MIRORIA.Net
{
	/// <summary>
	/// ユニットの装備変更
	/// </summary>
	public class ReqApiUnitChengWeapon : ReqApiBase
	{
		public ReqApiUnitChengWeapon()
		{
		}

		public override string ApiName { get { return "unit_cheng_weapon"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	
		public int unit_index { get; set; }
		public int set_weapon_pos { get; set; }
		public int set_weapon_id { get; set; }
		public int delete_weapon_id { get; set; }

		public override bool IsValid()
		{
			if (!base.IsValid())
			{
				return false;
			}
	
			if (!IsValid_int(unit_index, true, 0, int.MaxValue))
			{
				return false;
			}
			// The position range is 0 to 2, while both weapon ids start at 0, so 0 passes for
			// either id.
			if (!IsValid_int(set_weapon_pos, true, 0, 2))
			{
				return false;
			}
			if (!IsValid_int(set_weapon_id, true, 0, int.MaxValue))
			{
				return false;
			}
			if (!IsValid_int(delete_weapon_id, true, 0, int.MaxValue))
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
			// Field order follows the declarations, e.g.
			// unit_index=3&set_weapon_pos=1&set_weapon_id=8&delete_weapon_id=0.
			sb.Append("unit_index=" + unit_index);
			sb.Append("&set_weapon_pos=" + set_weapon_pos);
			sb.Append("&set_weapon_id=" + set_weapon_id);
			sb.Append("&delete_weapon_id=" + delete_weapon_id);
	
			return sb.ToString();
		}
	}
}
