/*
 * Search-bar filter entry that pairs a name with a recording type.
 */
using _talraNo.Controls;

namespace _talraNo.Data.Recordings.UI
{
    public record RecordingsFilterItem(string Name, RecordingType Type) : ISearchBarFilterItem;
}
