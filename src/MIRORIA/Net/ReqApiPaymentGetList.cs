/*
 * Names the payment_get_list request, adding no fields; validation and serialization all come from
 * ReqApiBase.
 */
namespace MIRORIA.Net
{
	public class ReqApiPaymentGetList : ReqApiBase
	{
		public ReqApiPaymentGetList()
		{
		}
		public override string ApiName { get { return "payment_get_list"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	}
}
