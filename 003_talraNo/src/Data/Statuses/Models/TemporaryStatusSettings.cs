using _talraNo.Data.Statuses.UI.Enums;

namespace _talraNo.Data.Statuses.Models;
/// <summary>
/// Sealed record, so two settings with the same profile, duration and message compare equal.
/// </summary>
public sealed record TemporaryStatusSettings(
	 int ProfileId,
	TemporaryStatusDurationType DurationType,
	string CustomStatusMessage);
