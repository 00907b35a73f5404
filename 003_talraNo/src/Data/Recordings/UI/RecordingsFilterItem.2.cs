using _talraNo.Controls;

namespace _talraNo.Data.Recordings.UI;

/// <summary>
/// One option of the search bar's personal/all filter, shown by Name.
/// </summary>
public record RecordingsFilterItem(string Name, RecordingType Type) : ISearchBarFilterItem;
