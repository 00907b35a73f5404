using _talraNo.Data.Statuses.UI.Enums;

namespace _talraNo.Data.Statuses.UI;
/// <summary>
/// Value type pairing a duration choice with its display name.
/// </summary>
public record struct TemporaryStatusDurationItem(
	TemporaryStatusDurationType Type,
	string Name);
