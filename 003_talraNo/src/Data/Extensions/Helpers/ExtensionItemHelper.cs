using _talraNo.Data.Util;

namespace _talraNo.Data.Extensions.Helpers;

public static class ExtensionItemHelper
{
	// Create filter function to run on individual extension items
	// Includes searched text
	// and chosen group in filter
	public static Func<ExtensionItem, bool> CreateFilter(
		string searchText,
		bool showUnregistered,
		GroupFilterItem? groupFilter = null)
	{
		// The search text is split once here so every item evaluated by the returned filter reuses
		// the same array.
		ArgumentNullException.ThrowIfNull(searchText, nameof(searchText));

		var splitSearchText = searchText.Split(SearchUtils.Separator, StringSplitOptions.RemoveEmptyEntries);

		return (item) => Filter(item, splitSearchText, showUnregistered, groupFilter);
	}

	/// <summary>
	/// Order matters: group, then registration, then search text, so an empty search still respects
	/// the first two checks.
	/// </summary>
	private static bool Filter(
		ExtensionItem extensionItem,
		string[] splitSearchText,
		bool showUnregistered,
		GroupFilterItem? groupFilter)
	{
		var filter = extensionItem.FilterInfo;

		// If Group filter is set
		// and it's not the filter of all extensions
		// then filter by extension bridge and group
		if (groupFilter is not null
			&& groupFilter.Type != GroupFilterType.All)
		{
			// Bridge number must match
			if (groupFilter.FilterId.BridgeNumber != filter.BridgeInfo.BridgeNumber)
			{
				return false;
			}

			// Group id must match
			if (filter.BridgeInfo.Groups.None(group => group.GroupId == groupFilter.FilterId.GroupId))
			{
				return false;
			}
		}

		// Check if extension is registered if requested
		if (!showUnregistered && !filter.IsRegistered)
		{
			return false;
		}

		// No search text -> show the item as it has passed in group and registration stage
		if (splitSearchText.Length == 0)
		{
			return true;
		}

		// Matching ignores case, so "ANNA" finds "anna"; each search part must appear in the
		// number, the mobile number or the email, though not all in the same field.
		var comparison = StringComparison.InvariantCultureIgnoreCase;

		// All parts of key must match a part of search text split
		return SearchUtils.SplitSearch(splitSearchText, filter.LastName, filter.FirstName)
			|| splitSearchText.All(
				searchPart =>
					filter.FullNumber.Contains(searchPart, comparison)
					|| filter.MobileNumber.Contains(searchPart, comparison)
					|| filter.Email.Contains(searchPart, comparison));
	}
}
