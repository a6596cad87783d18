/*
 * Declares the system_get_close_time request without fields, relying on ReqApiBase for all data,
 * with IsSync false and IsSecure true, as in the server-time request.
 */
using UnityEngine;

namespace MIRORIA.Net
{
    public class ReqApiSystemGetCloseTime : ReqApiBase
    {
        public ReqApiSystemGetCloseTime()
        {
        }

        public override string ApiName
        {
            get
            {
                return "system_get_close_time";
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
                return true;
            }
        }
    }
}
