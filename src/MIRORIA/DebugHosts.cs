/*
 * Selectable host targets as enum members, numbered implicitly from zero in declaration order.
 */
namespace MIRORIA
{
	public enum DebugHosts
	{
		LOCAL,
		JOG,
		DIO,
		PRODUCTION,
		PRODUCTION_OLD,
		IOS_REVIEW,
		TODAY,
		TREVOR,
		nc750x,
		STAGING,
		HAYATA,
		OGA,
		BRIDAFEN_DEBUG_0,
		BRIDAFEN_DEBUG_1,
		BRIDAFEN_DEBUG_2,
		BRIDAFEN_DEBUG_3,
		LOCAL_0,
		LOCAL_1,
		LOCAL_2,
		LOCAL_3,
		SADATO,
	}
}
