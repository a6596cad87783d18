/*
 * Builds the team_cheng_name request, which carries team_no and team_name. IsValid runs the base
 * checks, then bounds team_no between 0 and 2 via IsValid_int, then checks team_name with
 * IsValid_string. Post data is team_no then team_name after the base text, and Pack and Unpack use
 * that same order after the base elements.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace MIRORIA.Net
{
    public class ReqApiTeamChengName : ReqApiBase
    {
        public ReqApiTeamChengName()
        {
        }

        public override string ApiName
        {
            get
            {
                return "team_cheng_name";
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

        public int team_no
        {
            get;
            set;
        }
        public string team_name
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

            // Unlike the full-range int checks elsewhere, these bounds are narrow; an unset
            // team_no is 0, the lower bound.
            if (!IsValid_int(
                this.team_no,
                true,
                0,
                2))
            {
                return false;
            }

            if (!IsValid_string(
                this.team_name,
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
            sb.Append("team_no=" + this.team_no);
            // For team 1 named "A" with no base text the result is "team_no=1&team_name=A".
            sb.Append("&team_name=" + this.team_name);
            return sb.ToString();
        }

        public override object[] Pack()
        {
            List<object> objList = new List<object>();

            objList.AddRange(base.Pack());

            objList.Add(this.team_no);
            objList.Add(this.team_name);

            return objList.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);
            this.team_no = System.Convert.ToInt32(obj[count++]);
            // Read second, matching Pack; the element must be a byte[] for the UTF-8 decode.
            this.team_name = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
        }
    }
}
