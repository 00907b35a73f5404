using _talraNo.Data.FwProfiles;

namespace _talraNo.Data.Statuses.UI;
public record TemporaryStatusItem(
	int ProfileId,
	FwProfileType Type,
	string Name)
{
	/// <summary>
	/// Fallback item with profile id 0, Available type and an empty name.
	/// </summary>
	public static TemporaryStatusItem Default() => new(ProfileId: 0, Type: FwProfileType.Available, string.Empty);
}
