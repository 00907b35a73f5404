using System.Collections.Immutable;
using _talraNo.Data.Util.DebugTools;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive.Linq;
using Disposable = System.Reactive.Disposables.Disposable;

namespace _talraNo.Controls.Selectors;

/// <summary>
/// Selector over a fixed, non-empty list of choices; SelectedItem always starts as one value chosen
/// at construction.
/// </summary>
public sealed class StaticSelectorVm<TSelectorItem> : ReactiveObject where TSelectorItem : notnull
{
    [Reactive]
    public TSelectorItem SelectedItem
    {
        get;
        set;
    }

    public IImmutableList<TSelectorItem> ItemSource
    {
        get;
    }

    private readonly InstanceCounter<StaticSelectorVm<TSelectorItem>> 
        _instanceCounter = new();

    public StaticSelectorVm(
        IImmutableList<TSelectorItem> itemSource, 
        Func<IImmutableList<TSelectorItem>, TSelectorItem>? 
            GetInitialItem = null)
    {
        ArgumentNullException.ThrowIfNull(itemSource);

        // An empty list is rejected because the default pick reads itemSource[0].
        if (itemSource.Count == 0)
        {
            throw new ArgumentException(
                "itemSource must contain at least one item.", 
                nameof(itemSource));
        }

        ItemSource = itemSource;

        //HPBX-9714: Allow customizing the initial selected item.
        SelectedItem = GetInitialItem is not null 
            ? GetInitialItem(itemSource) 
            : itemSource[0];
    }

    /// <summary>
    /// Emits only non-null, changed selections; Replay(1) with RefCount shares one subscription and
    /// gives late subscribers the latest pick while any subscriber stays connected.
    /// </summary>
    public IObservable<TSelectorItem> GetSelectedItemStream(
        bool notifyOnInitialValue = false)
    {
        return this
            .WhenValueChanged(vm => vm.SelectedItem, notifyOnInitialValue)
            .WhereNotNull()
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount();
    }

    public void Dispose()
    {
        _instanceCounter.Dispose();
    }
}
