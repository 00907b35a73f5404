using System;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive.Linq;
using _talraNo.Data.Util;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.CallHistory.UI;

public sealed class CallHistoryFilterSelectorVm : ReactiveObject
{
    private readonly ILocalizationService _localizationService;

    public CallHistoryFilterSelectorVm(ILocalizationService localizationService)
    {
        _localizationService = localizationService;
        ItemSource = CreateItemSource();
    }

    [Reactive] public CallHistoryFilterSelectorItem? SelectedItem { get; set; }

    public IImmutableList<CallHistoryFilterSelectorItem> ItemSource { get; }

    /// <summary>
    /// Null selections are skipped and repeats of the same type are dropped. The latest type is
    /// replayed to late subscribers while any subscriber remains.
    /// </summary>
    public IObservable<CallHistoryRecordType> GetSelectedItemTypeStream() => this
        .WhenValueChanged(vm => vm.SelectedItem)
        .SelectNotNull()
        .Select(selectorItem => selectorItem.Type)
        .DistinctUntilChanged()
        .Replay(1)
        .RefCount();

    /// <summary>
    /// Every valid CallHistoryRecordType must have exactly one entry in ItemSource, or Single
    /// throws.
    /// </summary>
    public void SelectItem(CallHistoryRecordType recordType)
    {
        EnumHelper.ThrowIfOutOfRange(recordType);
        SelectedItem = ItemSource.Single(item => item.Type == recordType);
    }

    /// <summary>
    /// Built once in the constructor, so names use the language active at construction. Order here
    /// is the display order.
    /// </summary>
    private IImmutableList<CallHistoryFilterSelectorItem> CreateItemSource() =>
    [
        CreateItem("t_Calls_All/Text", CallHistoryRecordType.Any),
        CreateItem("t_MissedCalls/Text", CallHistoryRecordType.Missed),
        CreateItem("t_IncomingCalls/Text", CallHistoryRecordType.Received),
        CreateItem("t_Calls_Outgoing/Text", CallHistoryRecordType.Outgoing),
        CreateItem("t_Calls_AbandonedQueue/Text", CallHistoryRecordType.Abandoned)
    ];

    private CallHistoryFilterSelectorItem CreateItem(string localizationKey, CallHistoryRecordType type) =>
        new(_localizationService.GetString(localizationKey), type);
}
