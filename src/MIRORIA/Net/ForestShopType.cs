/*
 * Forest shop kinds, with None as the zero default.
 */
namespace MIRORIA.Net
{
	public enum ForestShopType
	{
		None,
		Price,
		Ticket,
		Payment,
		Point,
	}
}
