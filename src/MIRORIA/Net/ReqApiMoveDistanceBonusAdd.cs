/*
 * Builds the move_distance_bonus_add request with three ints, use_count, use_dist and add_money,
 * after the base fields. Validation gives all three a lower bound of zero, and each of the three
 * serialization paths calls the base and then writes or reads the fields in one fixed order.
 */
namespace MIRORIA.Net
{
	public class ReqApiMoveDistanceBonusAdd : ReqApiBase
	{
		public ReqApiMoveDistanceBonusAdd()
		{
		}
		public override string ApiName { get { return "move_distance_bonus_add"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
		public int use_count { get; set; }
		public int use_dist { get; set; }
		public int add_money { get; set; }
		#region IsValid
		public override bool IsValid()
		{
			if (!base.IsValid()) return false;
			// Each field here is passed 0 as its minimum bound and int.MaxValue as its maximum,
			// whereas most ints in the other requests are passed int.MinValue as the minimum.
			if (!IsValid_int(use_count, true, 0, int.MaxValue)) return false;
			if (!IsValid_int(use_dist, true, 0, int.MaxValue)) return false;
			if (!IsValid_int(add_money, true, 0, int.MaxValue)) return false;
			return true;
		}
		#endregion
		#region ToPostData
		public override string ToPostData()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			buf.Append(base.ToPostData());
			if (buf.Length > 0) buf.Append("&");
			// For example, use_count 2, use_dist 500 and add_money 10 with an empty base give
			// 'use_count=2&use_dist=500&add_money=10'.
			buf.Append("use_count=" + use_count);
			buf.Append("&use_dist=" + use_dist);
			buf.Append("&add_money=" + add_money);
			return buf.ToString();
		}
		#endregion
		#region Pack
		public override object[] Pack()
		{
			System.Collections.Generic.List<object> array = new System.Collections.Generic.List<object>();
			array.AddRange(base.Pack());
			array.Add(use_count);
			array.Add(use_dist);
			array.Add(add_money);
			return array.ToArray();
		}
		#endregion
		#region Unpack
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			use_count = System.Convert.ToInt32(obj[count++]);
			use_dist = System.Convert.ToInt32(obj[count++]);
			add_money = System.Convert.ToInt32(obj[count++]);
		}
		#endregion
	}
}
