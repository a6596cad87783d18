/*
 * Declares the sns_send_mail request with no fields: the API name is its only content, IsSync and
 * IsSecure are false, and validation and serialisation come from ReqApiBase.
 */
using UnityEngine;

namespace MIRORIA.Net
{
    public class ReqApiSnsSendMail : ReqApiBase
    {
        public ReqApiSnsSendMail()
        {
        }

        public override string ApiName
        {
            get
            {
                return "sns_send_mail";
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
