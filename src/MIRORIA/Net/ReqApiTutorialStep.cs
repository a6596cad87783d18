/*
 * Declares the tutorial_step request with no fields of its own; only its API name and two false
 * mode flags are set, and everything else comes from ReqApiBase.
 */
namespace MIRORIA.Net
{
    public class ReqApiTutorialStep : ReqApiBase
    {
        public ReqApiTutorialStep()
        {
        }

        public override string ApiName
        {
            get
            {
                return "tutorial_step";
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
