/*
 * Declares the total_unit_tribe_get_list request; it holds no properties, so IsValid, ToPostData,
 * Pack and Unpack are the base versions, and both flags are false.
 */
using UnityEngine;

namespace MIRORIA.Net
{
    public class ReqApiTotalUnitTribeGetList : ReqApiBase
    {
        public ReqApiTotalUnitTribeGetList()
        {
        }

        public override string ApiName
        {
            get
            {
                return "total_unit_tribe_get_list";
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
