/*
 * Declares the present_get_list request, which adds no fields, so validation, post data and
 * packing come unchanged from ReqApiBase; both IsSync and IsSecure return false.
 */
using UnityEngine;

namespace MIRORIA.Net
{
    public class ReqApiPresentGetList : ReqApiBase
    {
        public ReqApiPresentGetList()
        {
        }

        public override string ApiName
        {
            get
            {
                return "present_get_list";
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
