/*
 * Names the map_get_list request; it has no fields and relies on ReqApiBase for the rest.
 */
namespace MIRORIA.Net
{
	public class ReqApiMapGetList : ReqApiBase
	{
		public ReqApiMapGetList()
		{
		}
		public override string ApiName { get { return "map_get_list"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	}
}
