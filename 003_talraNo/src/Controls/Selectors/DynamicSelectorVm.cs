using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Controls.Selectors;
using _talraNo.Data.Util;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Controls.Selectors;

public class DynamicSelectorItem : ReactiveObject, ISearchBarFilterItem
{
    /// <summary>
    /// Name must not be null.
    /// </summary>
    public DynamicSelectorItem(string name, bool isSelected)
    {
        ArgumentNullException.ThrowIfNull(name);
        Name = name;
        IsSelected = isSelected;
    }

    public string Name { get; }

    public bool IsSelected { get; }
}

public sealed class DynamicSelectorVm<TDynamicSelectorItem> : ReactiveObject
    where TDynamicSelectorItem : DynamicSelectorItem
{
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly IAsserts _asserts;
    /// <summary>
    /// Starts true so the selector is enabled before any items arrive.
    /// </summary>
    private readonly BehaviorSubject<bool> _isItemSourceReadySubject = new(true);

    private readonly ObservableCollectionExtended<TDynamicSelectorItem> _items = new();

    public DynamicSelectorVm(ISchedulerProvider schedulerProvider, IAsserts asserts)
    {
        ArgumentNullException.ThrowIfNull(schedulerProvider);
        _schedulerProvider = schedulerProvider;
        _asserts = asserts;
        ItemSource = new ReadOnlyObservableCollection<TDynamicSelectorItem>(_items);
    }

    public ReadOnlyObservableCollection<TDynamicSelectorItem> ItemSource { get; }

    [Reactive]
    public TDynamicSelectorItem SelectedItem { get; set; }

    [Reactive]
    public bool IsAvailable { get; set; }

    [ObservableAsProperty]
    public bool IsEnabled { get; }

    public IDisposable Activate(
        IObservable<IImmutableList<TDynamicSelectorItem>> itemsStream,
        IObservable<bool> availabilityStream = null,
        IComparer<TDynamicSelectorItem> comparer = null)
    {
        ArgumentNullException.ThrowIfNull(itemsStream);

        var _subscriptions = new CompositeDisposable();

        // Without an availability stream the selector counts as always available.
        var isAvailableStream = availabilityStream?.DistinctUntilChanged() ?? Observable.Return(true);
        ObserveIsAvailable(isAvailableStream, _subscriptions);
        ReflectSelectorItemsChanges(itemsStream, comparer, _subscriptions);
        ReflectAvailabilityChanges(isAvailableStream, _subscriptions);

        return _subscriptions;
    }

    /// <summary>
    /// Null selections are filtered out, and the last non-null item is replayed to late
    /// subscribers.
    /// </summary>
    public IObservable<TDynamicSelectorItem> GetSelectedItemStream(bool notifyOnInitialValue = false)
    {
        return this.WhenValueChanged(vm => vm.SelectedItem, notifyOnInitialValue)
            .WhereNotNull()
            .Replay(1)
            .RefCount();
    }

    private void ObserveIsAvailable(IObservable<bool> isAvailableStream, CompositeDisposable _subscriptions)
    {
        isAvailableStream
            .DistinctUntilChanged()
            .Do(_ => _asserts.AssertMainThread())
            .BindTo(this, vm => vm.IsAvailable)
            .DisposeWith(_subscriptions);
    }

    private void ReflectSelectorItemsChanges(
        IObservable<IImmutableList<TDynamicSelectorItem>> itemsStream,
        IComparer<TDynamicSelectorItem> comparer,
        CompositeDisposable _subscriptions)
    {
        // The selector is disabled while a new list is pending, then re-enabled once it is bound
        // and the selection reset. The 10 ms delay on the main scheduler also moves binding onto
        // the main thread.
        itemsStream.Do(_ => _isItemSourceReadySubject.OnNext(false))
            .Delay(TimeSpan.FromMilliseconds(10), _schedulerProvider.Main)
            .ToChangeSetStream(selectorItem => selectorItem.GetHashCode())
            .DisposeMany()
            .Do(_ => _asserts.AssertMainThread())
            .BindWithOptionalSort(_items, useReplaceForUpdates: true, comparer: comparer)
            .QueryWhenChanged().Do(query =>
            {
                // Selection follows the first item marked selected, or becomes null when none is.
                SelectedItem = query.Items.FirstOrDefault(selectorItem => selectorItem.IsSelected);
                _isItemSourceReadySubject.OnNext(true);
            })
            .Subscribe()
            .DisposeWith(_subscriptions);
    }

    private void ReflectAvailabilityChanges(IObservable<bool> isAvailableStream, CompositeDisposable _subscriptions)
    {
        // Enabled only while available and no list update is pending.
        isAvailableStream.CombineLatest(_isItemSourceReadySubject,
                (isAvailable, isItemSourceReady) => isAvailable & isItemSourceReady)
            .Do(_ => _asserts.AssertMainThread())
            .ToPropertyEx(this, vm => vm.IsEnabled)
            .DisposeWith(_subscriptions);
    }
}
