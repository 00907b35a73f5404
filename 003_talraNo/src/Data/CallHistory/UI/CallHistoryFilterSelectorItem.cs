using _talraNo.Controls;

namespace _talraNo.Data.CallHistory.UI; 

/// <summary>
/// Name is already localized; Type drives the actual filtering.
/// </summary>
public record struct CallHistoryFilterSelectorItem(string Name, CallHistoryRecordType Type) : ISearchBarFilterItem;
