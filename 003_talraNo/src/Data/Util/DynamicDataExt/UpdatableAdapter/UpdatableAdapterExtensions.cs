using DynamicData;
using DynamicData.Binding;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace _talraNo.Data.Util.DynamicDataExt.UpdatableAdapter;

/// <summary>
/// Extension methods that keep a destination collection of disposable view items in step with a
/// DynamicData change stream, rebuilding or updating the items through an adapter.
/// </summary>
public static class UpdatableAdapterExtensions
{
    /// <summary>Binds the target collection to the updatable sorted source collection.</summary>
    /// <typeparam name="TObject"></typeparam>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TItem"></typeparam>
    /// <param name="source">Source collection.</param>
    /// <param name="destination">Target collection.</param>
    /// <param name="updater">Update.</param>
    /// <returns>Subscription handle.</returns>
    /// <exception cref="System.ArgumentNullException">
    ///     <para>destination</para>
    ///     <para>- or -</para>
    ///     <para>source</para>
    /// </exception>
    public static IObservable<ISortedChangeSet<TObject, TKey>> BindUpdatable<TObject, TKey, TItem>(
        this IObservable<ISortedChangeSet<TObject, TKey>> source,
        IObservableCollection<TItem> destination,
        IUpdatableSortedCollectionAdapter<TObject, TKey, TItem> updater) where TItem : IUpdatableItem<TObject, TKey>
    {
        ArgumentNullException.ThrowIfNull(source, nameof(source));
        ArgumentNullException.ThrowIfNull(destination, nameof(destination));
        ArgumentNullException.ThrowIfNull(updater, nameof(updater));

        // Each subscriber gets its own lock and its own pass through the adapter, so the
        // destination should be bound by only one subscription at a time.
        return Observable.Create<ISortedChangeSet<TObject, TKey>>(
            observer =>
            {
                // Synchronize on this lock so that change sets from different threads reach the
                // adapter one at a time and never mutate the destination concurrently.
                var lockObject = new object();
                return Finalization(
                    source.Synchronize(lockObject).Select(
                        changes =>
                        {
                            // The destination is changed before the change set is passed on, so
                            // downstream observers already see the updated collection.
                            updater.Adapt(changes, destination);
                            return changes;
                        }).SubscribeSafe(observer),
                    destination);
            });
    }

    /// <summary>Binds the target collection to the updatable source collection.</summary>
    /// <typeparam name="TObject"></typeparam>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TItem"></typeparam>
    /// <param name="source">Source collection.</param>
    /// <param name="destination">Target collection.</param>
    /// <param name="updater">Update.</param>
    /// <returns>Subscription handle.</returns>
    /// <exception cref="System.ArgumentNullException">
    ///     <para>destination</para>
    ///     <para>- or -</para>
    ///     <para>source</para>
    /// </exception>
    public static IObservable<IChangeSet<TObject, TKey>> BindUpdatable<TObject, TKey, TItem>(
        this IObservable<IChangeSet<TObject, TKey>> source,
        IObservableCollection<TItem> destination,
        IUpdatableCollectionAdapter<TObject, TKey, TItem> updater) where TItem : IUpdatableItem<TObject, TKey>
    {
        ArgumentNullException.ThrowIfNull(source, nameof(source));
        ArgumentNullException.ThrowIfNull(destination, nameof(destination));
        ArgumentNullException.ThrowIfNull(updater, nameof(updater));

        return Observable.Create<IChangeSet<TObject, TKey>>(
            observer =>
            {
                // One lock per subscription, for the same reason as in the sorted overload.
                var lockObject = new object();
                return Finalization(
                    source.Synchronize(lockObject)
                        .Select(
                            changes =>
                            {
                                updater.Adapt(changes, destination);
                                return changes;
                            })
                        .SubscribeSafe(observer),
                    destination);
            });
    }

    /// <summary>
    /// Builds the teardown for a binding: stop the stream first so no change set can arrive
    /// mid-cleanup, then dispose every item, then empty the collection.
    /// </summary>
    private static IDisposable Finalization<Item>(
        IDisposable subscription,
        IObservableCollection<Item> collection) where Item : IDisposable
    {
        // I can't use `Finalization` extension method because it did clear call after dispose. For children non.
        void Finalization()
        {
            subscription.Dispose();
            // Items are disposed before Clear so that each one is still reachable from the
            // collection when it is disposed.
            collection.DisposeAll();
            collection.Clear();
        }

        return Disposable.Create((Action)Finalization);
    }
}
