/*
 * Builds the system_get_version request from four strings, open_id, language, device and
 * bundle_id, added to the base data. IsValid runs the base checks and then IsValid_string on
 * open_id, language and device, in that order; bundle_id has no check. ToPostData writes the four
 * pairs after the base text. Pack and Unpack keep the same four in the same order after the base's
 * elements.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace MIRORIA.Net
{
    public class ReqApiSystemGetVersion : ReqApiBase
    {
        public ReqApiSystemGetVersion()
        {
        }

        public override string ApiName
        {
            get
            {
                return "system_get_version";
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

        public string open_id
        {
            get;
            set;
        }
        public string language
        {
            get;
            set;
        }
        public string device
        {
            get;
            set;
        }
        public string bundle_id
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
            // Checks stop at the first failure, so a bad open_id returns false before language or
            // device is examined.
            if (!IsValid_string(
                this.open_id,
                true))
            {
                return false;
            }
            if (!IsValid_string(
                this.language,
                true))
            {
                return false;
            }
            if (!IsValid_string(
                this.device,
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
            // E.g. open_id "x", language "ja", device "d", bundle_id "b" and no base text give
            // "open_id=x&language=ja&device=d&bundle_id=b".
            sb.Append("open_id=" + this.open_id);
            sb.Append("&language=" + this.language);
            sb.Append("&device=" + this.device);
            // bundle_id is written even though IsValid never checks it; a null value gives
            // "&bundle_id=".
            sb.Append("&bundle_id=" + this.bundle_id);
            return sb.ToString();
        }

        public override object[] Pack()
        {
            List<object> objList = new List<object>();

            objList.AddRange(base.Pack());

            objList.Add(this.open_id);
            objList.Add(this.language);
            objList.Add(this.device);
            objList.Add(this.bundle_id);

            return objList.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);
            // Four consecutive UTF-8 decodes, each advancing count by one. Unpack therefore needs
            // four byte[] elements after the base's, in Pack's order, or GetString throws on a
            // null from as.
            this.open_id = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
            this.language = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
            this.device = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
            this.bundle_id = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
        }
    }
}
