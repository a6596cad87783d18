/*
 * Share or review targets: Twitter, Facebook and app review.
 */
namespace MIRORIA
{
	public enum SNSType
	{
		TWITTER,
		Facebook,
		APPREVIEW,
	}

}
