/*
 * Names the present_log_get_list request and sets both mode flags to false; with no fields or data
 * overrides of its own, everything else about it is defined by ReqApiBase.
 */
using UnityEngine;

namespace MIRORIA.Net
{
    public class ReqApiPresentLogGetList : ReqApiBase
    {
        public ReqApiPresentLogGetList()
        {
        }

        public override string ApiName
        {
            get
            {
                return "present_log_get_list";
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
