/*
 * Names the gacha_unit_get_list request, adding no fields; validation and serialization all come
 * from ReqApiBase.
 */
namespace MIRORIA.Net
{
	public class ReqApiGachaUnitGetList : ReqApiBase
	{
		public ReqApiGachaUnitGetList()
		{
		}
		public override string ApiName { get { return "gacha_unit_get_list"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	}
}
