using System;
using DynamicData;
using DynamicData.Binding;

namespace _talraNo.Data.Util.DynamicDataExt.UpdatableAdapter;

/// <summary>
/// Adds a Dispose overload that takes a reason, so the reason for removing an item can be logged.
/// </summary>
public interface IDisposableExt : IDisposable
{
    void Dispose(string reason);

    /// <summary>
    /// Lets callers check state before disposing again or updating.
    /// </summary>
    bool IsDisposed { get; }
}

/// <summary>
/// Generic behaviour about how to adapt a change used with dynamic data. Generic results in ui, metadata logging of
/// error reasons in the case of removal/update of items, etc.
/// </summary>
/// <typeparam name="TObject">e.g. type of data/dll class used for state management</typeparam>
/// <typeparam name="TKey">associated key</typeparam>
/// <typeparam name="TItem">observableCollection item, usually bound to a ui-element</typeparam>
public interface IUpdatableCollectionAdapter<TObject, TKey, TItem>
    where TObject : notnull
    where TItem : IUpdatableItem<TObject, TKey>
{
    /// <summary>
    /// Changes are keyed by TKey, and the collection holds TItem wrappers rather than TObject
    /// values.
    /// </summary>
    void Adapt(IChangeSet<TObject, TKey> changes, IObservableCollection<TItem> collection);
}

public interface IUpdatableItemFactory<in TObject, out TKey, out TWrapper> 
    where TObject : notnull
    where TWrapper : IUpdatableItem<TObject, TKey>
{
    /// <summary>
    /// Produces the wrapper that carries a TObject together with its key.
    /// </summary>
    TWrapper Create(TObject value);
}

/// <summary>
/// Interface representing an item in an updatable collection whose data can be updated.
/// Used for UI applications which don't allow assigning objects to cells which have already been created/drawn,
/// in the case of e.g. datagrid/listview.
/// To avoid overriding the Equals/GetHashCode methods of the <code>TObject</code> type, <code>TKey</code> is stored
/// along side it.
/// </summary>
/// <typeparam name="TObject"></typeparam>
/// <typeparam name="TKey"></typeparam>
public interface IUpdatableItem<TObject, out TKey> : IDisposableExt
{
    TKey Key { get; }
    /// <summary>
    /// Replaces the data inside an existing item, so a cell that is already drawn is reused rather
    /// than reassigned.
    /// </summary>
    void Update(TObject update);
}

public interface IUpdatableSortedCollectionAdapter<TObject, TKey, TItem>
    where TObject : notnull
    where TItem : IUpdatableItem<TObject, TKey>
{
    /// <summary>
    /// Sorted counterpart of IUpdatableCollectionAdapter. TKey is invariant here but contravariant
    /// there.
    /// </summary>
    void Adapt(ISortedChangeSet<TObject, TKey> changes, IObservableCollection<TItem> collection);
}
