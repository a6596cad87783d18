/*
 * Names the total_get_info request, a field-less subclass whose IsSync and IsSecure both return
 * false and whose checks and serialisation are all ReqApiBase's.
 */
using UnityEngine;

namespace MIRORIA.Net
{
    public class ReqApiTotalGetInfo : ReqApiBase
    {
        public ReqApiTotalGetInfo()
        {
        }

        public override string ApiName
        {
            get
            {
                return "total_get_info";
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
