/*
 * Declares the shop_item_get_list request with no fields of its own; its name and the two false
 * mode flags are all that set it apart from ReqApiBase.
 */
using UnityEngine;

namespace MIRORIA.Net
{
    public class ReqApiShopItemGetList : ReqApiBase
    {
        public ReqApiShopItemGetList()
        {
        }

        public override string ApiName
        {
            get
            {
                return "shop_item_get_list";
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
