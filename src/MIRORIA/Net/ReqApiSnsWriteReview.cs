/*
 * Declares the sns_write_review request, which carries no data beyond what ReqApiBase supplies and
 * reports false from both IsSync and IsSecure, so only its API name distinguishes it.
 */
using UnityEngine;

namespace MIRORIA.Net
{
    public class ReqApiSnsWriteReview : ReqApiBase
    {
        public ReqApiSnsWriteReview()
        {
        }

        public override string ApiName
        {
            get
            {
                return "sns_write_review";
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
