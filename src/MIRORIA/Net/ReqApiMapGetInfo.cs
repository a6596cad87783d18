/*
 * Names the map_get_info request; it has no fields and relies on ReqApiBase for the rest.
 */
namespace MIRORIA.Net
{
	public class ReqApiMapGetInfo : ReqApiBase
	{
		public ReqApiMapGetInfo()
		{
		}
		public override string ApiName { get { return "map_get_info"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	}
}
