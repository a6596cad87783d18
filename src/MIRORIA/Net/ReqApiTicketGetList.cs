/*
 * Declares the ticket_get_list request; with no fields and no overrides of the data hooks, it
 * presents the base class's data under this API name, with both mode flags false.
 */
using UnityEngine;

namespace MIRORIA.Net
{
    public class ReqApiTicketGetList : ReqApiBase
    {
        public ReqApiTicketGetList()
        {
        }

        public override string ApiName
        {
            get
            {
                return "ticket_get_list";
            }
        }
        public override bool IsSync
        {
            get
            {
                return false;
            }
        }
        public override bool IsSecure
        {
            get
            {
                return false;
            }
        }
    }
}
