/*
 * Counts extension and voicemail destinations as internal and every other forwarding destination
 * type as external.
 */
using MyPhone.Notifications;

namespace _talraNo.Data.FwProfiles;

public static class ForwardDestinationTypeExtensions
{
	public static bool IsInternal(this ForwardDestinationType destinationType)
		=> destinationType is ForwardDestinationType.Extension or ForwardDestinationType.Voicemail;
}
