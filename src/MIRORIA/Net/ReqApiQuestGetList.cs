/*
 * Declares the quest_get_list request: a fixed API name, IsSync and IsSecure both false, and no
 * fields, so all request data comes from ReqApiBase.
 */
using UnityEngine;

namespace MIRORIA.Net
{
    public class ReqApiQuestGetList : ReqApiBase
    {
        public ReqApiQuestGetList()
        {
        }

        public override string ApiName
        {
            get
            {
                return "quest_get_list";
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
