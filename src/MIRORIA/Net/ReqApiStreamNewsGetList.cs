/*
 * Declares the stream_news_get_list request, which has no fields; unlike most base-only requests
 * here, IsSecure returns true, while IsSync stays false.
 */
using UnityEngine;

namespace MIRORIA.Net
{
    public class ReqApiStreamNewsGetList : ReqApiBase
    {
        public ReqApiStreamNewsGetList()
        {
        }

        public override string ApiName
        {
            get
            {
                return "stream_news_get_list";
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
                return true;
            }
        }
    }
}
