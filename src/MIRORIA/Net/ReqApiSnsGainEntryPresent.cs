/*
 * Builds the sns_gain_entry_present request, carrying an sns_type int and three token strings.
 * IsValid checks the base and then only sns_type, against bounds 0 and 1; the token strings get no
 * check here. ToPostData, Pack and Unpack all use one fixed order: sns_type, tw_oauth_token,
 * tw_oauth_token_secret, fb_access_token. Unpack must keep that order to line up with Pack.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace MIRORIA.Net
{
    public class ReqApiSnsGainEntryPresent : ReqApiBase
    {
        public ReqApiSnsGainEntryPresent()
        {
        }

        public override string ApiName
        {
            get
            {
                return "sns_gain_entry_present";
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
                // Returns true, unlike most request classes in these files.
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
            // Only this first pair lacks a leading &, because its separator depends on whether the
            // base wrote anything; the other three carry their own. Null tokens still produce
            // their keys, e.g. "&fb_access_token=".
            sb.Append("sns_type=" + this.sns_type);
            sb.Append("&tw_oauth_token=" + this.tw_oauth_token);
            sb.Append("&tw_oauth_token_secret=" + this.tw_oauth_token_secret);
            sb.Append("&fb_access_token=" + this.fb_access_token);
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

            return objList.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);
            this.sns_type = System.Convert.ToInt32(obj[count++]);
            // Each string element must be a byte[] decoded as UTF-8; any other type becomes null
            // through as and GetString throws, with count already advanced past the failing
            // element.
            this.tw_oauth_token = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
            this.tw_oauth_token_secret = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
            this.fb_access_token = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
        }
    }
}
