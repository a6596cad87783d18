/*
 * Declares the system_get_server_time request, which has no fields; IsSync is false and IsSecure
 * true, and everything else about the request comes from ReqApiBase.
 */
using UnityEngine;

namespace MIRORIA.Net
{
    public class ReqApiSystemGetServerTime : ReqApiBase
    {
        public ReqApiSystemGetServerTime()
        {
        }

        public override string ApiName
        {
            get
            {
                return "system_get_server_time";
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
