/*
 * Builds the shop_get_list request, which adds one int, shop_type, to the base data. IsValid
 * passes only if the base checks and an IsValid_int check over the full int range both pass.
 * ToPostData writes shop_type=value after any base text, and Pack and Unpack keep the value
 * immediately after the base's elements.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace MIRORIA.Net
{
    public class ReqApiShopGetList : ReqApiBase
    {
        public ReqApiShopGetList()
        {
        }

        public override string ApiName
        {
            get
            {
                return "shop_get_list";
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

        public int shop_type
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

            if (!IsValid_int(
                this.shop_type,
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
            // With shop_type 0, which is also the value when it is never set, the pair is
            // "shop_type=0".
            sb.Append("shop_type=" + this.shop_type);
            return sb.ToString();
        }

        public override object[] Pack()
        {
            List<object> objList = new List<object>();

            objList.AddRange(base.Pack());

            objList.Add(this.shop_type);

            return objList.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);
            // Reads exactly one element and moves count past it, so the next reader sees whatever
            // follows shop_type.
            this.shop_type = System.Convert.ToInt32(obj[count++]);
        }
    }
}
