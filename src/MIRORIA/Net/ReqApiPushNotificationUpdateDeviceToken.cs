/*
 * Builds the push_notification_update_device_token request, adding one string, device_token, to
 * the base data. IsValid rejects the request when the base checks or IsValid_string on the token
 * fail. ToPostData appends device_token=value after the base pairs. Pack appends the token after
 * the base elements, and Unpack reads it back at the same position.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace MIRORIA.Net
{
    public class ReqApiPushNotificationUpdateDeviceToken : ReqApiBase
    {
        public ReqApiPushNotificationUpdateDeviceToken()
        {
        }

        public override string ApiName
        {
            get
            {
                return "push_notification_update_device_token";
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

        public string device_token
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
                this.device_token,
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
            // The token is concatenated as is; a null token yields "device_token=" with an empty
            // value.
            sb.Append("device_token=" + this.device_token);
            return sb.ToString();
        }

        public override object[] Pack()
        {
            List<object> objList = new List<object>();

            objList.AddRange(base.Pack());

            objList.Add(this.device_token);

            return objList.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);
            // Decodes the element at the cursor as UTF-8 bytes and advances count by one; the
            // element must be a byte[], since as returns null otherwise and GetString throws
            // ArgumentNullException.
            this.device_token = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
        }
    }
}
