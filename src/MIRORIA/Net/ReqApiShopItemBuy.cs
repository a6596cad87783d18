/*
 * Builds the shop_item_buy request around one int, shop_item_id. Validation, post text and packing
 * each start from the base class's result and then add this id. The id therefore always follows
 * the base data: after an & in the post string when the base wrote anything, and after the base's
 * objects in the packed array.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace MIRORIA.Net
{
    public class ReqApiShopItemBuy : ReqApiBase
    {
        public ReqApiShopItemBuy()
        {
        }

        public override string ApiName
        {
            get
            {
                return "shop_item_buy";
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

        public int shop_item_id
        {
            get;
            set;
        }

        public override bool IsValid()
        {
            if (!base.IsValid())
            {
                return false;
            }

            // The bounds are the full int range, so this call does not exclude negative ids.
            if (!IsValid_int(
                this.shop_item_id,
                true,
                int.MinValue,
                int.MaxValue))
            {
                return false;
            }
            return true;
        }
        public override string ToPostData()
        {
            StringBuilder sb = new System.Text.StringBuilder();

            sb.Append(base.ToPostData());
            if (sb.Length > 0)
            {
                sb.Append("&");
            }
            sb.Append("shop_item_id=" + this.shop_item_id);
            return sb.ToString();
        }

        public override object[] Pack()
        {
            List<object> objList = new List<object>();

            objList.AddRange(base.Pack());

            objList.Add(this.shop_item_id);

            return objList.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);
            // base.Unpack has already advanced count past the base elements, so this read lands on
            // the id.
            this.shop_item_id = System.Convert.ToInt32(obj[count++]);
        }
    }
}
