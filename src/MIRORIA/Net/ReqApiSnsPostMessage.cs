/*
 * Builds the sns_post_message request from an sns_type int, three token strings and a message
 * string. IsValid requires the base checks, sns_type within bounds 0 and 1, and an IsValid_string
 * pass on message, while the token strings are not checked. ToPostData writes the five pairs in
 * one fixed order after the base text. Pack and Unpack use that same order after the base
 * elements.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace MIRORIA.Net
{
    public class ReqApiSnsPostMessage : ReqApiBase
    {
        public ReqApiSnsPostMessage()
        {
        }

        public override string ApiName
        {
            get
            {
                return "sns_post_message";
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
                // Like the entry-present request, this one returns true here.
                return true;
            }
        }

        public int sns_type
        {
            get;
            set;
        }
        public string tw_oauth_token
        {
            get;
            set;
        }
        public string tw_oauth_token_secret
        {
            get;
            set;
        }
        public string fb_access_token
        {
            get;
            set;
        }
        public string message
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
                this.sns_type,
                true,
                0,
                1))
            {
                return false;
            }
            // Checked after sns_type, so a bad sns_type returns false before the message is looked
            // at.
            if (!IsValid_string(
                this.message,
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
            sb.Append("sns_type=" + this.sns_type);
            sb.Append("&tw_oauth_token=" + this.tw_oauth_token);
            sb.Append("&tw_oauth_token_secret=" + this.tw_oauth_token_secret);
            sb.Append("&fb_access_token=" + this.fb_access_token);
            // Worked case: sns_type 1, empty tokens and message "hi" with no base text give
            // "sns_type=1&tw_oauth_token=&tw_oauth_token_secret=&fb_access_token=&message=hi".
            sb.Append("&message=" + this.message);
            return sb.ToString();
        }

        public override object[] Pack()
        {
            List<object> objList = new List<object>();

            objList.AddRange(base.Pack());

            objList.Add(this.sns_type);
            objList.Add(this.tw_oauth_token);
            objList.Add(this.tw_oauth_token_secret);
            objList.Add(this.fb_access_token);
            objList.Add(this.message);

            return objList.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);
            // Convert.ToInt32 turns a null element into 0, which equals the lower bound IsValid
            // passes.
            this.sns_type = System.Convert.ToInt32(obj[count++]);
            this.tw_oauth_token = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
            this.tw_oauth_token_secret = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
            this.fb_access_token = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
            // Fifth read after the base, so the array must hold these five elements in Pack's
            // order; a non-byte[] message element makes GetString throw.
            this.message = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
        }
    }
}
