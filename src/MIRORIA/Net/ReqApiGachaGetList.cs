/*
 * Names the gacha_get_list request, adding no fields; validation and serialization all come from
 * ReqApiBase.
 */
namespace MIRORIA.Net
{
	public class ReqApiGachaGetList : ReqApiBase
	{
		public ReqApiGachaGetList()
		{
		}
		public override string ApiName { get { return "gacha_get_list"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	}
}
