/*
 * Extension and factory helpers over Rx.NET observables and DynamicData change sets. They cover
 * flattening, stateful scans, previous/current pairing, and turning errors into completion or
 * values. They also cover deferred single-shot factories, async work bridged to the current
 * synchronization context, racing, retry with back-off, snapshot diffing and quiet-period
 * buffering. Most methods are compositions of library operators that stand alone. A few build on
 * each other: PrevAndCurrent on WeakPrevAndCurrent, Race on ToResult, UsingOnSyncContext on
 * FromAsyncOnSyncContext, and CatchErrorAndComplete and Throttle on SwitchMap. Where a closure
 * holds mutable state, the place it is declared decides whether subscriptions share it.
 */
using DynamicData;
using ReactiveUI;
using System.Reactive;

namespace _talraNo.Data.Util;

using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Immutable;

public static class RxExtensions
{

    // Maps IObservable<T> with the selector to IObservable<IObservable<R>>, than Concat flattens them together
    public static IObservable<TU> ConcatMap<T, TU>(
        this IObservable<T> source,
        Func<T, IObservable<TU>> selector)
    {
        // Concat subscribes each inner stream only after the previous one completes, so output
        // keeps source order. An inner stream that never completes holds back every later one.
        return Observable.Concat(Observable.Select(source, selector));
    }

    // Maps IObservable<T> with the selector to IObservable<IObservable<R>>, than Switch flattens them together
    public static IObservable<TU> SwitchMap<T, TU>(
        this IObservable<T> source,
        Func<T, IObservable<TU>> selector)
    {
        // Switch drops the current inner stream as soon as the next source item arrives, so only
        // the newest item's stream reaches the output.
        return Observable.Switch(Observable.Select(source, selector));
    }

    // Allows a "scoped" subscription on source stream, each subscription (that is only one at any time)
    // keeps its own state based on scanAction return
    public static IObservable<TAccumulate> ScanConcat<TSource, TAccumulate>(
        this IObservable<TSource> source, TAccumulate seed, Func<TAccumulate, TSource, IObservable<TAccumulate>> getAction)
    {
        // acc is created once per subscription, so every subscriber starts from the seed and
        // keeps its own state.
        return Observable.Defer(() =>
        {
            var acc = seed;
            return Observable.Concat(Observable.Select(source,
                elt => Observable.Defer(() =>
                {
                    // The inner Defer postpones reading acc until Concat subscribes this inner
                    // stream, which happens after the previous inner stream completed. getAction
                    // therefore sees the last value the previous stream emitted, not the value at
                    // the moment the item arrived.
                    var tmpAcc = acc;
                    return getAction(tmpAcc, elt).Do(val => acc = val);
                })));
        });
    }

    // Performs a scan accumulation of an asynchronous observable stream of TSourc elements into an accumulating value of type TAccumulate, where state of each accumulation is evaluated on source item arrival.
    public static IObservable<TAccumulate> ScanAsync2<TSource, TAccumulate>(
        this IObservable<TSource> source, TAccumulate seed, Func<TAccumulate, TSource, IObservable<TAccumulate>> accumulator)
    {
        // The observable for each item wraps the one built for the previous item, starting from a
        // single-value stream of the seed. Subscribing it first runs the earlier chain, then
        // applies the accumulator to the state that chain emits. Concat subscribes these chains
        // one after another in item order.
        return source
               .Scan(Observable.Return(seed), (previousTask, item) =>
                   previousTask.SwitchMap(state => accumulator(state, item)))
               .Concat();
    }

    /// <summary>
    /// Same chaining as ScanAsync2, but each step awaits a Task. Observable.Create with an async
    /// body completes once the task finishes and reports a thrown exception as OnError. For seed 0
    /// and items 1, 2 with an adding accumulator, the emitted states are 1 and then 3.
    /// </summary>
    public static IObservable<TAccumulate> ScanAsync<
        TSource, TAccumulate>(
        this IObservable<TSource> source, TAccumulate seed, Func<TAccumulate, TSource, Task<TAccumulate>> accumulator)
    {
        return Observable.Concat(source
            .Scan(Observable.Return(seed), (previousTask, item) =>
                          Observable.Concat(
                              Observable.Select(previousTask, state =>
                                  Observable.Create<TAccumulate>(async (emitter) =>
                                  {
                                      var tmp = await accumulator(state, item);
                                      emitter.OnNext(tmp);
                                  }))
                          )));
    }

    public static IObservable<TAccumulate> ScanFlatAsync<TSource, TAccumulate>(
        this IObservable<TSource> source,
        TAccumulate seed,
        Func<TAccumulate, TSource, IObservable<TAccumulate>> newAccStream)
    {
        // acc is created once per call, so every subscription of the returned stream shares it.
        // SelectMany runs inner streams concurrently: each reads acc when its source item arrives,
        // and whichever inner emits last sets the value the next item will see.
        var acc = seed;
        return source.SelectMany(newValue =>
        {
            return newAccStream(acc, newValue)
            .Do(newAcc => acc = newAcc);
        });
    }

    public static IObservable<IChangeSet<TObject, TKey>> ToChangeSetStream<TObject, TKey>(
        this IObservable<IEnumerable<TObject>> source,
        Func<TObject, TKey> keySelector,
        Func<TObject, TObject, bool>? comparator = null
    )
    {
        // The cache is keyed by keySelector. EditDiff adds items with new keys, removes keys that
        // are absent from the latest snapshot, and updates existing keys only when the comparison
        // says they differ.
        return ObservableChangeSet.Create<TObject, TKey>(cache =>
        {
            if (comparator is not null)
            {
                return source.Subscribe(items => cache.EditDiff(items, comparator));
            }
            else
            {
                // Without a comparator, object.Equals decides whether an item with an unchanged
                // key needs an update.
                return source.Subscribe(items => cache.EditDiff(items, (x, y) => Equals(x, y)));
            }
        }, keySelector);
    }

    public static IObservable<IChangeSet<TObject>> ToChangeSetStream<TObject>(
        this IObservable<IEnumerable<TObject>> source,
        IEqualityComparer<TObject>? comparer = null)
    {
        return ObservableChangeSet.Create<TObject>(list =>
        {
            // Each emitted enumerable is diffed against the list's current contents, so downstream
            // receives only the differences between consecutive snapshots.
            return source.Subscribe(items => list.EditDiff(items, comparer));
        });
    }

    public static IObservable<IChangeSet<T>> ToPaginatedChangeSetStream<T>(
        this IObservable<PageData<T>> pageDataStream)
    {
        ArgumentNullException.ThrowIfNull(pageDataStream);
        return ObservableChangeSet.Create<T>(sourceList =>
        {
            return pageDataStream.Subscribe((PageData<T> pageData) =>
            {
                // One Edit per page makes clearing and adding arrive downstream as a single change
                // set.
                sourceList.Edit(editor =>
                {
                    // An overwriting page replaces everything loaded so far. Any other page is
                    // appended after the existing items.
                    if (pageData.Overwrite)
                    {
                        editor.Clear();
                    }
                    editor.AddRange(pageData.Items);
                });
            });
        });
    }

    public static IObservable<Tuple<T, T>> PrevAndCurrent<T>(
        this IObservable<T> source)
    {
        // Skip(1) drops the first pair, whose previous slot is only a default value. For source 1,
        // 2, 3 this emits (1,2) and (2,3), and a single-item source emits nothing.
        return source
            .WeakPrevAndCurrent()
            .Skip(1)
            .Select(x => Tuple.Create(x.Item1, x.Item2));
    }

    public static IObservable<U> PrevAndCurrent<T, U>(
        this IObservable<T> source,
        Func<T?, T, U> mapper)
    {
        return source
            .WeakPrevAndCurrent()
            .Skip(1)
            .Select(x => mapper(x.Item1, x.Item2));
    }

    public static IObservable<Tuple<T?, T>> WeakPrevAndCurrent<T>(
        this IObservable<T> source)
    {
        return source
            .Scan(
                null as Tuple<T?, T>,
                (acc, curr) =>
                {
                    // The null seed marks the first item, which gets default as its previous
                    // value. Every later pair shifts the old current value into the previous slot.
                    return acc switch
                    {
                        null => new Tuple<T?, T>(default, curr),
                        not null => new Tuple<T?, T>(acc.Item2, curr),
                    };
                })
            .Select(x => x);
    }


    // Swallow error (if any) and drop old stream, returning empty one.
    public static IObservable<T> OnErrorComplete<T>(
        this IObservable<T> source)
    {
        // OnErrorResumeNext switches to the empty stream on error and on normal completion alike,
        // so the result always ends with completion and the exception is lost.
        return Observable.OnErrorResumeNext(source, Observable.Empty<T>());
    }

    public static IObservable<Unit> SelectUnit<T>(
        this IObservable<T> source)
    {
        return source.Select(x => Unit.Default);
    }

    // Error case - perform an action and swallow error (if any) and drop old stream, returning empty one.
    public static IObservable<T> OnErrorComplete<T>(
        this IObservable<T> source,
        Action<Exception> action)
    {
        return source.Catch((Exception e) =>
        {
            action(e);
            return Observable.Empty<T>();
        });
    }

    // Error case - any error swallow and suppress any valid output (removes element). Instead wait for handler to progress (and give back) with empty stream 
    public static IObservable<T> CatchErrorAndComplete<T, H>(
        this IObservable<T> source,
        Func<Exception, IObservable<H>> handler)
    {
        // The handler's stream decides when the result completes. SwitchMap turns each of its
        // values into an empty stream, so none of them pass through. An error from the handler's
        // stream is still delivered downstream.
        return source.Catch((Exception error) => handler(error).SwitchMap((H x) => Observable.Empty<T>()));
    }

    // Error case - perform an possible action and swallow an error (if any) and return an item to give a value for that element
    public static IObservable<T> OnErrorReturnItem<T>(
        this IObservable<T> source,
        T item,
        Action<Exception>? action = null)
    {
        return source.Catch((Exception e) =>
        {
            action?.Invoke(e);
            // The replacement item is emitted once and the stream then completes, so the source's
            // later values are not received.
            return Observable.Return(item);
        });
    }

    public static IObservable<T> OnErrorReturnObservable<T>(
        this IObservable<T> source,
        Func<Exception, IObservable<T>> fun)
    {
        // The stream returned by fun replaces the source from the moment the source fails.
        return source.Catch(fun);
    }

    // Error case - swallow an error (if any) and return an item built from it to give a value for that element
    public static IObservable<T> OnErrorConstructItem<T>(
        this IObservable<T> source,
        Func<Exception, T> itemFactory)
    {
        return source.Catch((Exception e) => Observable.Return(itemFactory(e)));
    }

    // Makes sure that the type is a non null type
    public static IObservable<U> SelectNotNull<T, U>(
        this IObservable<T> source,
        Func<T, U> mapper) where U : notnull
    {
        return source.Select(x => mapper(x)).WhereNotNull();
    }

    public static IObservable<U> SelectNotNull<T, U>(
        this IObservable<T> source,
        Func<T, U?> mapper)
        where U : struct
    {
        // A null Nullable<U> boxes to null and fails the "is U" test, so only values that have a
        // value reach the unwrap.
        return source
            .Select(mapper)
            .Where(x => x is U)
            .Select(x => x!.Value);
    }

    // Passes forward only the false values
    public static IObservable<bool> WhereFalse(this IObservable<bool> source)
    {
        return source.Where(x => !x);
    }

    public static IObservable<Result<T>> ToResult<T>(
        this IObservable<T> source)
    {
        // Every value becomes a Success. An error becomes a single Failure, after which the stream
        // completes instead of failing.
        return source
            .Select(Result<T>.Success)
            .Catch<Result<T>, Exception>(e => Observable.Return(Result<T>.Failure(e)));
    }

    public static IObservable<Result<TOut>> ToResult<T, TOut>(
        this IObservable<T> source,
        Func<T, TOut> selector)
    {
        return source
            .Select(x => Result<TOut>.Success(selector(x)))
            .Catch<Result<TOut>, Exception>(e => Observable.Return(Result<TOut>.Failure(e)));
    }

    public static IObservable<Result<TOut>> ToResult<T, TOut>(
        this IObservable<T> source,
        TOut successValue)
    {
        // The incoming value is discarded: each source emission yields Success carrying the same
        // successValue.
        return source
            .Select(x => Result<TOut>.Success(successValue))
            .Catch<Result<TOut>, Exception>(e => Observable.Return(Result<TOut>.Failure(e)));
    }

    // Emits the source stream and performs the action (like a side effect) once it completes
    public static IObservable<T> ConcatWithAction<T>(
        this IObservable<T> source,
        Action action)
    {
        // Defer runs the action at the moment Concat subscribes it, which is after the source
        // completes. It runs once per subscription, and not at all if the source fails.
        var actionObservable = Observable.Defer(() =>
        {
            action();
            return Observable.Empty<T>();
        });
        return source.Concat(actionObservable);
    }

    public static IObservable<T> Throttle<T>(
        this IObservable<T> source,
        TimeSpan timespan,
        IScheduler scheduler,
        bool throttleFirst)
    {
        // Rx Throttle emits an item only after timespan passes with no newer item, so the first
        // item is delayed too.
        if (throttleFirst)
        {
            return source.Throttle(timespan, scheduler);
        }

        // noDelay is captured once per call, so only the first item seen across all subscriptions
        // passes without delay.
        bool noDelay = true;
        // Later items are delayed, and SwitchMap cancels a pending delayed item when a newer one
        // arrives. With timespan 200 ms and items at 0, 100 and 150 ms: 0 is emitted at once, 100
        // is dropped, and 150 is emitted at 350 ms.
        return source.SwitchMap(x =>
        {
            if (noDelay)
            {
                noDelay = false;
                return Observable.Return(x);
            }
            else
            {
                return Observable.Return(x).Delay(timespan, scheduler);
            }
        });
    }

    // Returns a stream that fails with the given exception on subscription
    public static IObservable<T> Error<T>(
        Exception exception)
    {
        // Throwing inside Defer reports the exception through OnError on every subscription, and
        // each subscription receives the same exception instance.
        return Observable.Defer<T>(() => throw exception);
    }

    // Wraps the producer into a deferred single value stream
    public static IObservable<T> SingleFromAction<T>(
        Func<T> action)
    {
        // The producer runs on each subscription, not when this method is called.
        return Observable.Defer(() => Observable.Return(action()));
    }

    public static IObservable<Unit> SingleFromAction(
        Action action)
    {
        return Observable.Defer(() =>
        {
            action();
            return Observable.Return(Unit.Default);
        });
    }

    public static IObservable<T> EmptyFromAction<T>(
        Action action)
    {
        return Observable.Defer(() =>
        {
            action();
            return Observable.Empty<T>();
        });
    }

    public static IObservable<Unit> EmptyFromAction(
        Action action)
    {
        return Observable.Defer(() =>
        {
            action();
            return Observable.Empty<Unit>();
        });
    }

    public static IObservable<T> NeverFromAction<T>(
        Action action)
    {
        return Observable.Defer(() =>
        {
            action();
            return Observable.Never<T>();
        });
    }

    public static IObservable<Unit> NeverFromAction(
        Action action)
    {
        return Observable.Defer(() =>
        {
            action();
            return Observable.Never<Unit>();
        });
    }

    public static IObservable<T> ErrorFromAction<T>(
        Func<Exception> action)
    {
        // The exception factory runs once per subscription, so each subscriber receives the
        // exception created for it.
        return Observable.Defer<T>(() => throw action());
    }

    public static IObservable<Unit> ErrorFromAction(
        Func<Exception> action)
    {
        return Observable.Defer<Unit>(() => throw action());
    }


    public static IObservable<T> FromAsyncOnSyncContext<T>(
        Func<CancellationToken, Task<T>> asyncAction)
    {
        return Observable.Defer(() =>
        {
            // The context is read at subscription time, not at call time. When one exists, the
            // task's result is delivered through a scheduler bound to that context.
            var ctx = SynchronizationContext.Current;
            return ctx == null
                // Schedulers use SyncContext to run blocks of code
                ? Observable.FromAsync(asyncAction)
                : Observable.FromAsync(asyncAction, new SynchronizationContextScheduler(ctx));
        });
    }

    public static IObservable<TSource> UsingOnSyncContext<TSource, TResource>(
        Func<CancellationToken, Task<TResource>> resourceFactoryAsync,
        Func<TResource, CancellationToken, Task<IObservable<TSource>>> observableFactoryAsync)
        where TResource : IDisposable
    {
        // The resource is created asynchronously first. Observable.Using then disposes it when the
        // inner stream terminates or the subscription is disposed. The factory's task yields an
        // observable, and Merge flattens that nested stream into its values.
        return FromAsyncOnSyncContext(resourceFactoryAsync)
            .SelectMany(
                resource => Observable.Using<TSource, TResource>(
                    () => resource,
                    resource_ => Observable.Merge(
                        FromAsyncOnSyncContext(ct => observableFactoryAsync(resource_, ct))
                    )
                )
            );
    }

    // Race all observables and return the first of success or the last of error 
    public static IObservable<T> Race<T>(
        this IReadOnlyList<IObservable<T>> source)
    {
        return Observable.Defer(() =>
        {
            // An empty list fails on subscription rather than when Race is called, because the
            // check runs inside Defer.
            if (source.IsEmpty())
            {
                throw new Exception("Race of requests failed - no race participants");
            }
            // ToResult wraps each participant before Merge, so an error from one participant
            // does not end the merge. The remaining participants keep racing.
            return source
                .Select(participant => participant.ToResult())
                .Merge()
                .Scan(ImmutableList<Result<T>>.Empty, (results, result) => results.Add(result))
                .Where(results => results.Any(result => result.IsSuccess()) || results.Count == source.Count)
                .Take(1)
                .Select(results =>
                {
                    var successValue = results.FirstOrDefault(result => result.IsSuccess());
                    if (successValue is not null)
                    {
                        return successValue.GetValue();
                    }
                    // Only reached when every collected result failed. All their errors are
                    // combined into one AggregateException.
                    var errors = results.SelectNotNull(result => result.GetError());
                    throw new AggregateException("Race of requests failed - no successful results", errors);
                });
        });
    }

    public static IObservable<TSource> RetryWithBackOff<TSource, TException>(
        this IObservable<TSource> source,
        Func<TException, int, TimeSpan?> backOffStrategy,
        IScheduler scheduler) where TException : Exception
    {
        // failureCount starts at 0 for the first failure and grows by one per retry. Only
        // TException is caught, and any other exception passes straight through.
        IObservable<TSource> retry(int failureCount)
        {
            return source.Catch((TException error) =>
            {
                var backOff = backOffStrategy(error, failureCount);
                // A back-off value waits on the scheduler and then resubscribes the source, while
                // null gives up by rethrowing the last error. A strategy returning 1 s, 2 s and
                // then null makes three attempts in total, with waits of 1 s and 2 s between them.
                return backOff.HasValue
                    ? Observable.Timer(backOff.Value, scheduler).SelectMany(retry(failureCount + 1))
                    : Observable.Throw<TSource>(error);
            });
        }

        return retry(0);
    }

    /// <summary>
    /// One diff step of ToAddRemStream: the items that appeared and disappeared by key, plus the
    /// full new snapshot. Empty is the scan seed.
    /// </summary>
    public record AddRemChange<T>(
        ReadOnlyList<T> Added,
        ReadOnlyList<T> Removed,
        ReadOnlyList<T> Items)
    {
        public static readonly AddRemChange<T> Empty = new(
            Added: ReadOnlyList<T>.Empty,
            Removed: ReadOnlyList<T>.Empty,
            Items: ReadOnlyList<T>.Empty
        );
    }

    public static IObservable<AddRemChange<T>> ToAddRemStream<T, TKey>(
        this IObservable<IEnumerable<T>> source,
        Func<T, TKey> selector)
        where TKey : IEquatable<TKey>
    {
        return source.Scan(
                AddRemChange<T>.Empty,
                (state, newItems) =>
                {
                    // The local named added holds previous items whose keys are gone, and removed
                    // holds new items whose keys are new, so the two are swapped when placed into
                    // the record. For previous [A,B] and new [B,C] the result is Added [C],
                    // Removed [A], Items [B,C]. ExceptBy keeps one item per key, and an item whose
                    // key is unchanged appears in neither list even if its contents changed.
                    var added = state.Items.AsImmutableList().ExceptBy(newItems.Select(selector), selector);
                    var removed = newItems.ExceptBy(state.Items.Select(selector), selector);
                    return new AddRemChange<T>(Added: removed.ToReadOnlyList(), Removed: added.ToReadOnlyList(), Items: newItems.ToReadOnlyList());
                });
    }

    // Emits immutable lists of values that were received on input stream while there were no emissions for minimumInactivityPeriod.
    public static IObservable<IList<T>> Quiescent<T>(this IObservable<T> src,
        TimeSpan minimumInactivityPeriod)
    {
        return Quiescent(
            src,
            minimumInactivityPeriod,
            DefaultScheduler.Instance);
    }

    /// Emits immutable lists of values that were received on input stream while there were no emissions for <paramref name="minimumInactivityPeriod"/>, using <paramref name="scheduler"/> for timing control.
    public static IObservable<IList<T>> Quiescent<T>(this IObservable<T> src,
        TimeSpan minimumInactivityPeriod,
        IScheduler scheduler)
    {
        // Each item adds +1 at once and -1 after the inactivity period, so the running total
        // counts items whose quiet window is still open. When the total returns to 0, nothing has
        // arrived for the full period. Items at 0 s and 1 s with a 2 s period give totals 1, 2, 1,
        // 0, closing the buffer at 3 s.
        var releaseTimeouts = src
            .SelectMany(_ =>
                Observable
                .Return(1, scheduler)
                .Concat(Observable
                    .Return(-1, scheduler)
                    .Delay(minimumInactivityPeriod, scheduler)))
            .Scan(0, (total, delta) => total + delta)
            .Where(total => total == 0);

        // Each zero total closes the current buffer and emits the items collected since the
        // previous boundary. src is subscribed here and again by releaseTimeouts, so a cold source
        // runs twice.
        return src.Buffer(releaseTimeouts);
    }
}
