/*
 * Two custom event identifiers, and their none, sent and finished states.
 */
namespace MIRORIA
{
	public enum CustomEventID
	{
		custom_event_1,
		custom_event_2,
	}

	public enum CustomEventState
	{
		None,
		Send,
		Finish,
	}
}
