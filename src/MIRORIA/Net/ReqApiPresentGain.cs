/*
 * Builds the present_gain request, carrying a single string, present_index, on top of the base
 * data. Every hook consults the base first: its validation before the IsValid_string check, its
 * post text before "present_index=value", and its packed elements before the index. That lets
 * Unpack read the index right after base.Unpack moves the cursor.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace MIRORIA.Net
{
    public class ReqApiPresentGain : ReqApiBase
    {
        public ReqApiPresentGain()
        {
        }

        public override string ApiName
        {
            get
            {
                return "present_gain";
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

        public string present_index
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

            if (!IsValid_string(
                this.present_index,
                true))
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
            // Held as a string rather than an int, so the value is written exactly as given, e.g.
            // "present_index=7" for "7", while null yields an empty value.
            sb.Append("present_index=" + this.present_index);
            return sb.ToString();
        }

        public override object[] Pack()
        {
            List<object> objList = new List<object>();

            objList.AddRange(base.Pack());

            objList.Add(this.present_index);

            return objList.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);
            // Consumes one element; a non-byte[] element turns into null via as and makes
            // GetString throw.
            this.present_index = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
        }
    }
}
