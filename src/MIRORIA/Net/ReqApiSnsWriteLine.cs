/*
 * Names the sns_write_line request; it has no properties of its own, returns false for both mode
 * flags and uses the base IsValid, ToPostData, Pack and Unpack.
 */
using UnityEngine;

namespace MIRORIA.Net
{
    public class ReqApiSnsWriteLine : ReqApiBase
    {
        public ReqApiSnsWriteLine()
        {
        }

        public override string ApiName
        {
            get
            {
                return "sns_write_line";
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
