/*
 * Extension operators and factories for System.Reactive and DynamicData pipelines. They cover
 * mapping and accumulation over inner observables, converting list snapshots or pages into
 * DynamicData change sets, debug logging, and turning errors into completion, single items or
 * Result values. Timing helpers (debounce, throttle, quiescent buffering, retry with back-off)
 * take an IScheduler so tests can drive time. Several operators keep mutable state in a local
 * captured by the lambdas. That local is created once per method call, not per subscription, so
 * every subscriber to the returned observable shares it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using _talraNo.Data.Util.Wrappers;
using DynamicData;
using DynamicData.Cache.Internal;
using Exception = System.Exception;
using ReactiveUI;
using Serilog;

namespace _talraNo.Data.Util
{
	public static class RxExtensions
	{
		/// <summary>
		/// Cold single-value observables: each subscriber receives the value and then completion.
		/// </summary>
		public static readonly IObservable<bool> True = Observable.Return(true);
		public static readonly IObservable<bool> False = Observable.Return(false);
		public static readonly IObservable<Unit> Unit = Observable.Return(System.Reactive.Unit.Default);
		public static readonly IObservable<Unit> EmptyUnit = Observable.Empty<Unit>();
		public static readonly IObservable<OperationResult> EmptyResult = Observable.Empty<OperationResult>();

		/// <summary>
		/// Inner observables are subscribed one at a time, in source order; a later one waits until
		/// the previous one completes.
		/// </summary>
		public static IObservable<TU> ConcatMap<T, TU>(this IObservable<T> source, Func<T, IObservable<TU>> selector)
		{
			return source.Select(selector).Concat();
		}
		/// <summary>
		/// Each new source item disposes the previous inner subscription, so only the latest inner
		/// sequence emits.
		/// </summary>
		public static IObservable<TU> SwitchMap<T, TU>(this IObservable<T> source, Func<T, IObservable<TU>> selector)
		{
			return source.Select(selector).Switch();
		}

		/// <summary>
		/// Defer delays reading acc until Concat subscribes the inner sequence, which happens only
		/// after the previous one completes. Each action therefore sees the last value emitted
		/// before it. Example: seed 0, items a and b; getAction(0, a) emits 1 then 2, so acc is 2
		/// and getAction(2, b) runs next.
		/// </summary>
		public static IObservable<TAccumulate> ScanConcat<TSource, TAccumulate>(
			this IObservable<TSource> source,
			TAccumulate seed,
			Func<TAccumulate, TSource, IObservable<TAccumulate>> getAction)
		{
			var acc = seed;
			Action<TAccumulate> updateAcc = val => acc = val;
			return source
				.Select(
					item =>
						Observable.Defer(() => getAction(acc, item).Do(updateAcc))
				)
				.Concat();
		}

		public static IObservable<TAccumulate> ScanAsync2<TSource, TAccumulate>(
			this IObservable<TSource> source,
			TAccumulate seed,
			Func<TAccumulate, TSource, IObservable<TAccumulate>> accumulator)
		{
			// Scan turns each item into an observable chained onto the previous step's observable,
			// with Switch keeping only the newest accumulator result per step; the outer Concat
			// subscribes to these chains in item order.
			return source.Scan(Observable.Return(seed), (previousTask, item) =>
					previousTask.Select(state => accumulator(state, item)).Switch())!
				.Concat();
		}

		public static IObservable<TAccumulate> ScanAsync<TSource, TAccumulate>(
			this IObservable<TSource> source,
			TAccumulate seed,
			Func<TAccumulate, TSource, Task<TAccumulate>> accumulator)
		{
			return source.Scan(Observable.Return(seed), (previousTask, item) =>
					previousTask.Select(state => Observable.Create<TAccumulate>(async emitter =>
					{
						// The accumulator result is emitted when the task finishes. When the async
						// delegate returns, the Create overload completes the inner sequence,
						// which lets the surrounding Concat move on.
						var result = await accumulator(state, item);
						emitter.OnNext(result);
					})).Concat())!
				.Concat();
		}

		public static IObservable<TAccumulate> ScanFlatAsync<TSource, TAccumulate>(
			this IObservable<TSource> source,
			TAccumulate seed,
			Func<TAccumulate, TSource, IObservable<TAccumulate>> newAccStream)
		{
			var acc = seed;
			// SelectMany subscribes inner streams concurrently, so acc is read when an item
			// arrives. If an earlier inner stream has not emitted yet, the new one starts from the
			// older value. Example: seed 0, items a and b arrive together; both start from 0.
			return source.SelectMany(newValue => newAccStream(acc, newValue).Do(newAcc => acc = newAcc));
		}

		public static IObservable<IChangeSet<TObject, TKey>> ToChangeSetStream<TObject, TKey>(
			this IObservable<IEnumerable<TObject>> source,
			Func<TObject, TKey> keySelector,
			Func<TObject, TObject, bool>? comparator = null)
		{
			// Each emitted snapshot replaces the cache through EditDiff. Keys missing from the
			// snapshot are removed and new keys are added. Existing keys are updated only when the
			// comparison returns false; without a comparator, Equals is used.
			return ObservableChangeSet.Create<TObject, TKey>(
				cache =>
				{
					if (comparator != null)
					{
						return source.Subscribe(items => cache.EditDiff(items, comparator));
					}
					return source.Subscribe(items => cache.EditDiff(items, (x, y) => Equals(x, y)));
				},
				keySelector);
		}

		public static IObservable<IChangeSet<TObject>> ToChangeSetStream<TObject>(
			this IObservable<IEnumerable<TObject>> source,
			IEqualityComparer<TObject>? comparer = null)
		{
			// Each snapshot is diffed against the current list contents, so subscribers see only
			// the differences between consecutive snapshots.
			return ObservableChangeSet.Create<TObject>(
				list => source.Subscribe(items => list.EditDiff(items, comparer))
			);
		}

		public static IObservable<IChangeSet<T>> ToPaginatedChangeSetStream<T>(
			this IObservable<PageData<T>> pageDataStream)
		{
			ArgumentNullException.ThrowIfNull(pageDataStream);

			return ObservableChangeSet.Create<T>(sourceList =>
				pageDataStream.Subscribe(pageData =>
				{
					// Clearing and adding happen in one Edit, so subscribers get a single change
					// set per page. Example: page [a, b] with Overwrite, then page [c] without it,
					// gives list a, b, c.
					sourceList.Edit(editor =>
					{
						if (pageData.Overwrite)
						{
							editor.Clear();
						}
						editor.AddRange(pageData.Items);
					});
				}));
		}

		public static IObservable<Tuple<T, T>> PrevAndCurrent<T>(this IObservable<T> source)
		{
			// The first pair from WeakPrevAndCurrent has a default previous value and is dropped.
			// Example: 1, 2, 3 gives (1, 2) and (2, 3).
			return source.WeakPrevAndCurrent().Skip(1).Select(x => Tuple.Create(x.Item1, x.Item2!));
		}

		public static IObservable<U> PrevAndCurrent<T, U>(this IObservable<T> source, Func<T, T, U> mapper)
		{
			return source.WeakPrevAndCurrent().Skip(1).Select(x => mapper(x.Item1, x.Item2!));
		}

		public static IObservable<Tuple<T, T>> WeakPrevAndCurrent<T>(this IObservable<T> source)
		{
			// The first emission pairs default(T) with the value, for instance (0, 1) for ints;
			// later emissions shift the previous current value into Item1.
			return source
				.Scan((Tuple<T, T>?)null, (acc, curr) => acc == null ? Tuple.Create(default(T), curr)! : Tuple.Create(acc.Item2, curr))
				.Select(x => x!);
		}

		public static IObservable<T> OnErrorComplete<T>(this IObservable<T> source)
		{
			// OnErrorResumeNext with an empty continuation turns an error into plain completion.
			return source.OnErrorResumeNext(Observable.Empty<T>());
		}

		public static IObservable<T> DoOnComplete<T>(this IObservable<T> source, Action onCompleted)
		{
			return source.Do(_ => { }, onCompleted);
		}

		public static IObservable<T> DoOnError<T>(this IObservable<T> source, Action<Exception> onError)
		{
			return source.Do(_ => { }, onError);
		}

		public static IObservable<T> DoDbg<T>(this IObservable<T> source, string name, ILogger? logger = null)
		{
			// With a null logger nothing is logged, but values still pass through unchanged.
			return source.DoDbg(name, x => x, logger);
		}

		public static IObservable<T> DoDbg<T, U>(this IObservable<T> source, string name, Func<T, U> selector, ILogger? logger = null)
		{
			return source.Do(
				x =>
				{
					// Null becomes "<null>" and an empty string becomes "<empty>"; the text is
					// then cut to 70 characters.
					string str = StrOrDefault(GetStrOrNull(selector(x)));
					str = TrimIfToLong(str);
					logger?.Debug("DBG> \"{DbgName}\" emitted: \"{DbgVal}\"", name, str);
				},
				e => logger?.Error(e, "DBG> \"{DbgName}\" error", name),
				() => logger?.Debug("DBG> \"{DbgName}\" completed", name)
			);
		}

		public static IObservable<IChangeSet<T, TKey>> DoDbg<T, TKey>(this IObservable<IChangeSet<T, TKey>> source, string name, ILogger? logger = null)
			where TKey : notnull
		{
			// Each change in the set is rendered as "(key: reason)", joined by commas.
			return source.DoDbg(name, x => x.JoinToString(a => $"({a.Key}: {a.Reason})", ", "), logger);
		}

		public static IObservable<IChangeSet<T, TKey>> DoDbg<T, TKey, U>(this IObservable<IChangeSet<T, TKey>> source, string name, Func<T, U> getter, ILogger? logger = null)
			where TKey : notnull
		{
			return source.DoDbg(name, x => x.JoinToString(a => $"({a.Key}: {a.Reason} - {StrOrDefault(GetStrOrNull(getter(a.Current)))})", ", "), logger);
		}

		private static string? GetStrOrNull<T>(T x) =>
			x switch
			{
				null => null,
				string s => s,
				_ => x.ToString()
			};

		private static string StrOrDefault(string? str) => str switch
		{
			null => "<null>",
			{ } x when x.IsEmpty() => "<empty>",
			_ => str
		};

		/// <summary>
		/// Example: a 100-character string becomes its first 70 characters plus "...", 73
		/// characters in all; maxLength below 1 throws.
		/// </summary>
		private static string TrimIfToLong(string str, int maxLength = 70)
		{
			ArgumentOutOfRangeException.ThrowIfLessThan(maxLength, 1);
			return str.Length <= maxLength ? str : $"{str.AsSpan(0, maxLength)}...";
		}

		public static IObservable<Unit> SelectUnit<T>(this IObservable<T> source)
		{
			return source.Select(_ => System.Reactive.Unit.Default);
		}

		public static IObservable<T> OnErrorComplete<T>(this IObservable<T> source, Action<Exception> action)
		{
			// Every exception type is caught; the callback runs first and the sequence then
			// completes without error.
			return source.Catch<T, Exception>(e =>
			{
				action(e);
				return Observable.Empty<T>();
			});
		}

		public static IObservable<T> CatchErrorAndComplete<T, H>(this IObservable<T> source, Func<Exception, IObservable<H>> handler)
		{
			// The handler's items are discarded. The result completes when the handler's
			// observable completes, and any error from the handler is passed on. A handler that
			// never completes leaves the result open.
			return source.Catch<T, Exception>(error =>
				handler(error).SwitchMap(_ => Observable.Empty<T>())
			);
		}

		public static IObservable<T> RefCountDebug<T>(this IObservable<T> source, Action<int> onChange)
		{
			// One counter is shared by all subscriptions to the returned observable.
			// Interlocked.Add returns the updated total, which is reported to onChange.
			var subscribers = 0;

			void OnChange(int count)
			{
				onChange(Interlocked.Add(ref subscribers, count));
			}

			return Observable.Create<T>(observer =>
			{
				// The count is raised before subscribing, so onChange sees the new subscriber even
				// if the source emits synchronously during Subscribe.
				OnChange(1);
				var subscription = source.Subscribe(observer);
				var disposable = Disposable.Create(() =>
				{
					OnChange(-1);
				});
				// CompositeDisposable disposes in the order added: the source subscription ends
				// before the count drops.
				return new CompositeDisposable(subscription, disposable);
			});
		}

		/// <summary>
		/// The first value is emitted at once. Later values are emitted at once when the gaps since
		/// the last immediate emission add up to at least delay. Otherwise they are delayed by the
		/// remaining time, and a newer value cancels the pending one through SwitchMap. Example
		/// with delay 100 ms: values at 0, 30 and 60 emit at 0 and at 100, the value at 60
		/// replacing the one at 30; a value at 150 has 150 accumulated and is emitted at once.
		/// </summary>
		public static IObservable<T> DebounceStart<T>(this IObservable<T> source, TimeSpan delay, IScheduler scheduler)
		{
			DebounceAccumulator<T> initState = null!;
			return source
				.Scan(initState, (DebounceAccumulator<T>? acc, T value) =>
				{
					var timeSinceLastCall = acc == null ? TimeSpan.Zero : (scheduler.Now - acc.LastCall);
					// The + binds tighter than ??, so the sum becomes null only when acc is null,
					// and that case falls back to zero.
					var totalAcc = timeSinceLastCall + acc?.AccBetweenExecutions ?? TimeSpan.Zero;
					if (totalAcc >= delay || acc == null)
						return new DebounceAccumulator<T>(value, scheduler.Now, TimeSpan.Zero, TimeSpan.Zero);
					else
						return new DebounceAccumulator<T>(value, scheduler.Now, totalAcc, delay - totalAcc);
				})
				.WhereNotNull()
				.SwitchMap((DebounceAccumulator<T> acc) =>
				{
					// Immediate values skip Delay, so no scheduler hop happens for them.
					if (acc.EmitAfter <= TimeSpan.Zero)
						return Observable.Return(acc.Value);
					return Observable.Return<T>(acc.Value).Delay(acc.EmitAfter, scheduler);
				});
		}

		public static IObservable<T> OnErrorReturnItem<T>(this IObservable<T> source, T item, Action<System.Exception>? action = null)
		{
			// The error is replaced by the single given item, after which the sequence completes.
			return source.Catch((Func<Exception, IObservable<T>>)(e =>
			{
				action?.Invoke(e);
				return Observable.Return(item);
			}));
		}

		public static IObservable<T> OnErrorReturnObservable<T>(this IObservable<T> source, Func<Exception, IObservable<T>> fun)
		{
			return source.Catch(fun);
		}

		public static IObservable<T> OnErrorConstructItem<T>(this IObservable<T> source, Func<Exception, T> itemFactory)
		{
			// The replacement item is built from the caught exception at the time the error
			// occurs.
			return source.Catch((Func<Exception, IObservable<T>>)(e =>
				Observable.Return(itemFactory(e)))
			);
		}

		/// <summary>
		/// LastCall is the scheduler time of the latest value. AccBetweenExecutions is the gap
		/// total since the last immediate emission. EmitAfter is the wait still needed before
		/// emitting.
		/// </summary>
		private sealed record DebounceAccumulator<T>(T Value, DateTimeOffset LastCall, TimeSpan AccBetweenExecutions, TimeSpan EmitAfter);

		/// <summary>
		/// Item produced by ToAddRemStream; Empty is its starting state, so the first snapshot
		/// reports every item as added.
		/// </summary>
		public record AddRemChange<T>(ReadOnlyList<T> Added, ReadOnlyList<T> Removed, ReadOnlyList<T> Items)
		{
			public static readonly AddRemChange<T> Empty = new(ReadOnlyList<T>.Empty, ReadOnlyList<T>.Empty, ReadOnlyList<T>.Empty);
		}

		public static IObservable<U> SelectNotNull<T, U>(this IObservable<T> source, Func<T, U?> mapper)
		{
			return source
				.Select(x => mapper(x))
				.WhereNotNull();
		}

		public static IObservable<U> SelectNotNull<T, U>(this IObservable<T> source, Func<T, U?> mapper)
			where U : struct
		{
			return source
				.Select(mapper)
				.Where(x => x is U)
				.Select(x => x!.Value);
		}

		public static IObservable<T> SelectNotNull<T>(this IObservable<T?> source)
			where T : struct
		{
			return source
				.Where(x => x != null)
				.Select(x => x!.Value);
		}

		public static IObservable<bool> WhereFalse(this IObservable<bool> source)
			=> source.Where(x => !x);

		public static IObservable<Result<T>> ToResult<T>(this IObservable<T> source)
		{
			// Items before an error become Success values. An error becomes one Failure item, and
			// the sequence then completes instead of failing.
			return source
				.Select(Result<T>.Success)
				.Catch((Exception e) => Observable.Return(Result<T>.Failure(e)));
		}

		public static IObservable<Result<TOut>> ToResult<T, TOut>(this IObservable<T> source, Func<T, TOut> selector)
		{
			return source
				.Select(x => Result<TOut>.Success(selector(x)))
				.Catch((Exception e) => Observable.Return(Result<TOut>.Failure(e)));
		}

		public static IObservable<Result<TOut>> ToResult<T, TOut>(this IObservable<T> source, TOut successValue)
		{
			return source
				.Select(_ => Result<TOut>.Success(successValue))
				.Catch((Exception e) => Observable.Return(Result<TOut>.Failure(e)));
		}

		public static IObservable<T> ConcatWithAction<T>(this IObservable<T> source, Action action)
		{
			// Concat subscribes the wrapper only after the source completes without error, so the
			// action runs then, once per subscription.
			var wrapper = Observable.Defer(() =>
			{
				action();
				return Observable.Empty<T>();
			});

			return Observable.Concat(source, wrapper);
		}

		public static IObservable<T> Throttle<T>(this IObservable<T> source, TimeSpan timespan, IScheduler scheduler, bool throttleFirst)
		{
			if (throttleFirst)
			{
				// This path passes through a value only after timespan elapses with no newer
				// value.
				return Observable.Throttle(source, timespan, scheduler);
			}

			// This flag is shared by all subscriptions and flips once. Only the very first value
			// is emitted without delay. Later values are delayed by timespan, and a newer value
			// cancels a pending one.
			var noDelay = true;
			return source.SwitchMap<T, T>(x =>
			{
				if (noDelay)
				{
					noDelay = false;
					return Observable.Return(x);
				}
				return Observable.Return(x).Delay(timespan, scheduler);
			});
		}

		public static IObservable<T> Error<T>(Exception exception)
		{
			// Defer turns an exception thrown by its factory into OnError, so each subscriber
			// receives this error.
			return Observable.Defer<T>(new Func<IObservable<T>>(() => throw exception));
		}

		public static IObservable<T> SingleFromAction<T>(Func<T> action)
		{
			// The function runs on each subscription, not when this method is called.
			return Observable.Defer(() => Observable.Return(action()));
		}

		public static IObservable<Unit> SingleFromAction(Action action)
		{
			return Observable.Defer(() =>
			{
				action();
				return Observable.Return(System.Reactive.Unit.Default);
			});
		}

		public static IObservable<T> EmptyFromAction<T>(Action action)
		{
			return Observable.Defer<T>(() =>
			{
				action();
				return Observable.Empty<T>();
			});
		}

		public static IObservable<Unit> EmptyFromAction(Action action)
		{
			return Observable.Defer<Unit>(() =>
			{
				action();
				return Observable.Empty<Unit>();
			});
		}

		public static IObservable<T> NeverFromAction<T>(Action action)
		{
			return Observable.Defer<T>(() =>
			{
				action();
				// The action runs on subscription, and the sequence then stays open with no items.
				return Observable.Never<T>();
			});
		}

		public static IObservable<Unit> NeverFromAction(Action action)
		{
			return Observable.Defer<Unit>(() =>
			{
				action();
				return Observable.Never<Unit>();
			});
		}

		public static IObservable<T> ErrorFromAction<T>(Func<Exception> action)
		{
			// A fresh exception is built for each subscription.
			return Observable.Defer<T>(new Func<IObservable<T>>(() => throw action()));
		}

		public static IObservable<Unit> ErrorFromAction(Func<Exception> action)
		{
			return Observable.Defer<Unit>(new Func<IObservable<Unit>>(() => throw action()));
		}

		public static IObservable<T> FromAsyncOnSyncContext<T>(Func<CancellationToken, Task<T>> asyncAction)
		{
			return Observable.Defer(() =>
			{
				// The context is read at subscription time inside Defer. Results are then
				// delivered through that context; without one, the default FromAsync scheduling is
				// used.
				var syncContext = SynchronizationContext.Current;
				if (syncContext is null)
				{
					return Observable.FromAsync(asyncAction);
				}
				var scheduler = new SynchronizationContextScheduler(syncContext);
				return Observable.FromAsync(asyncAction, scheduler);
			});
		}

		public static IObservable<TSource> UsingOnSyncContext<TSource, TResource>(
			Func<CancellationToken, Task<TResource>> resourceFactoryAsync,
			Func<TResource, CancellationToken, Task<IObservable<TSource>>> observableFactoryAsync)
			where TResource : IDisposable
		{
			// The resource is created asynchronously, then handed to Observable.Using. It is
			// disposed when the inner sequence ends or the subscription is disposed. Merge
			// flattens the asynchronously produced observable into its items.
			return FromAsyncOnSyncContext(resourceFactoryAsync).SelectMany(
				resource => Observable.Using(
					() => resource,
					resource_ => Observable.Merge(
						FromAsyncOnSyncContext(ct => observableFactoryAsync(resource_, ct))
					)
				)
			);
		}

		public static IObservable<T> Race<T>(this IReadOnlyList<IObservable<T>> source)
		{
			return Observable.Defer(() =>
			{
				// An empty list fails on subscription, not at call time.
				if (source.IsEmpty())
				{
					throw new Exception($"{nameof(Race)} of requests failed - no race participants");
				}
				// All participants run together. ToResult turns each error into a Failure item, so
				// one failure does not end the merge. Take(1) fires at the first success, or when
				// the number of collected results equals the participant count, and disposes the
				// rest. Example: three participants, A fails and then B succeeds, so B's value is
				// returned.
				return source
					.Select(participant => participant.ToResult())
					.Merge()
					.Scan(ImmutableList<Result<T>>.Empty, (results, result) => results.Add(result))
					.Where(results => results.Any(result => result.IsSuccess()) || results.Count == source.Count)
					.Take(1)
					.Select(results =>
					{
						var firstSuccess = results.FirstOrDefault(result => result.IsSuccess());
						if (firstSuccess != null)
						{
							return firstSuccess.GetValue()!;
						}
						// Only reached when every collected result failed; their errors are
						// wrapped in one AggregateException.
						var errors = results.SelectNotNull(result => result.GetError());
						throw new AggregateException(
							$"{nameof(Race)} of requests failed - no successful results",
							errors
						);
					});
			});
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
					// Items are compared by key with the previous snapshot. Example: previous [1,
					// 2] and new [2, 3] give added [3], removed [1], items [2, 3]. ExceptBy also
					// drops repeated keys within added and removed.
					var removed = state.Items.AsImmutableList()
						.ExceptBy(newItems.Select(selector), selector)
						.ToReadOnlyList();
					var added = newItems.ExceptBy(state.Items.Select(selector), selector)
						.ToReadOnlyList();
					var items = newItems.ToReadOnlyList();
					return new AddRemChange<T>(added, removed, items);
				}
			);
		}

		public static IObservable<IList<T>> Quiescent<T>(this IObservable<T> src, TimeSpan minimumInactivityPeriod)
		{
			return src.Quiescent(minimumInactivityPeriod, DefaultScheduler.Instance);
		}

		public static IObservable<IList<T>> Quiescent<T>(this IObservable<T> src, TimeSpan minimumInactivityPeriod, IScheduler scheduler)
		{
			// Each item adds 1 at once and subtracts 1 after the inactivity period. The total
			// returns to 0 only when every item's period has expired. Example with 100 ms: items
			// at 0 and 50 reach 0 at 150, so both are flushed together then.
			var trigger = src
				.SelectMany(_ => Observable
					.Concat(
						Observable.Return(1, scheduler),
						Observable.Return(-1, scheduler).Delay(minimumInactivityPeriod, scheduler)
					))
				.Scan(0, (total, delta) => total + delta)
				.Where(total => total == 0);

			// The source is subscribed twice, once by Buffer and once by the trigger.
			return src.Buffer(trigger);
		}

		public static IObservable<TSource> RetryWithBackOff<TSource, TException>(
			this IObservable<TSource> source,
			Func<TException, int, TimeSpan?> backOffStrategy,
			IScheduler scheduler)
			where TException : Exception
		{
			// Only TException errors are retried. The strategy receives the error and the count of
			// earlier failures, starting at 0. A null delay ends retrying by rethrowing the error.
			// Otherwise the source is resubscribed after the timer, with the count raised by one.
			return Inner(0);

			IObservable<TSource> Inner(int failureCount)
			{
				return source
					.Catch<TSource, TException>(
						error =>
						{
							TimeSpan? dueTime = backOffStrategy(error, failureCount);
							if (dueTime == null)
							{
								return Observable.Throw<TSource>(error);
							}
							return Observable
								.Timer(dueTime.Value, scheduler)
								.SelectMany(Inner(failureCount + 1));
						}
					);
			}
		}

		 /// <summary>
		 /// Projects each sequence of a sequence into a sequence of hash codes and produces the sequence of hash codes.
		 /// </summary>
		 /// <param name="observable">A sequence of sequences to invoke a hash code projection functions on.</param>
		 /// <param name="selector">A transform function to apply to each sequence.</param>
		 /// <typeparam name="TSource">The type of the elements in the sequences.</typeparam>
		 /// <returns>An observable sequence whose elements are hash codes derived by from each sequence in the source sequence.</returns>
		 /// <remarks>
		 /// Hash code of a sequence is calculated based on hash codes of elements.
		 /// Default equality comparer for selected type is used, if selector acts as a no-op.
		 /// </remarks>
		public static IObservable<int> SelectSequenceHashCode<TSource>(this IObservable<IEnumerable<TSource>> observable, Func<TSource, object?> selector)
		{
			ArgumentNullException.ThrowIfNull(observable);
			ArgumentNullException.ThrowIfNull(selector);

			return observable.Select(items =>
			{
				// HashCode uses a per-process random seed, so values can be compared only within
				// one run. Element order matters, and an empty sequence still yields a hash.
				var hash = new HashCode();

				foreach (var item in items)
				{
					hash.Add(selector(item));
				}

				return hash.ToHashCode();
			});
		}

		public static IObservable<OperationResult<T>> ReturnSuccess<T>(T value)
		{
			return Observable.Return(OperationResult<T>.Success(value));
		}

		public static IObservable<OperationResult<T>> ReturnFailure<T>(Exception error)
		{
			return Observable.Return(OperationResult<T>.Failure(error));
		}

		public static IDisposable Subscribe<T>(this IObservable<T> source, IAsserts asserts, string streamName)
		{
			// Items are ignored; any error is reported as an assertion failure tagged with the
			// stream name.
			return source.Subscribe(
				_ => { },
				e => asserts.NeverHappens(e, $"Observable \"{streamName}\" failed")
			);
		}

		public static IDisposable Subscribe<T>(this IObservable<T> source, IAsserts asserts, string streamName, Action<T> onNext)
		{
			return source.Subscribe(
				onNext,
				e => asserts.NeverHappens(e, $"Observable \"{streamName}\" failed")
			);
		}

		public static IObservable<IChangeSet<TObject, TKey>> SwitchChangeSet<TObject, TKey>(
			this IObservable<IObservable<IChangeSet<TObject, TKey>>> sources) where TKey : notnull
		{
			return Observable.Create<IChangeSet<TObject, TKey>>(observer =>
			{
				// The locker makes clearing on a new source and copying changes from the current
				// source run one at a time.
				var locker = new object();
				var destination = new LockFreeObservableCache<TObject, TKey>();

				// clear down the destination whenever a new observable is received
				// and subscribe, transfering the results to the current destination
				var subscriber = sources
					.Do(_ =>
					{
						lock (locker)
						{
							destination.Clear();
						}
					})
					.Switch()
					.Synchronize(locker)
					.Do(changes => destination.Edit(updater => updater.Clone(changes)))
					.IgnoreElements(); // don't propagate parent set upstream

				// merge the destination changes to expose to consumer
				var output = Observable
					.Merge(subscriber, destination.Connect())
					.SubscribeSafe(observer);

				// Disposing ends both the cache and the merged subscription that drives it.
				return new CompositeDisposable(destination, output);
			});
		}

		public static IObservable<IChangeSet<TObject>> SwitchChangeSet<TObject>(
			this IObservable<IObservable<IChangeSet<TObject>>> sources)
		{
			return Observable.Create<IChangeSet<TObject>>(observer =>
			{
				var locker = new object();
				// A list-based counterpart of the keyed SwitchChangeSet, with a SourceList as the
				// per-subscription destination.
				var destination = new SourceList<TObject>();

				// clear down the destination whenever a new observable is received
				// and subscribe, transfering the results to the current destination
				var subscriber = sources
					.Do(_ =>
					{
						lock (locker)
						{
							destination.Clear();
						}
					})
					.Switch()
					.Synchronize(locker)
					.Do(changes => destination.Edit(updater => updater.Clone(changes)))
					.IgnoreElements(); // don't propagate parent set upstream

				// merge the destination changes to expose to consumer
				var output = Observable
					.Merge(subscriber, destination.Connect())
					.SubscribeSafe(observer);

				// Disposing ends both the SourceList and the merged subscription that drives it.
				return new CompositeDisposable(destination, output);
			});
		}

		/// <summary>
		/// With the Conditional attribute, calls are removed from builds without the DEBUG symbol.
		/// </summary>
		[Conditional("DEBUG")]
		private static void AssertNoChangeSet<T>()
		{
			Debug.Assert(typeof(T) != typeof(ChangeSet<T>));
			Debug.Assert(typeof(T) != typeof(ChangeSet<T, string>));
		}


		[Conditional("DEBUG")]
		private static void AssertNoChangeSet<T1, T2>()
		{
			AssertNoChangeSet<T1>();
			AssertNoChangeSet<T2>();
		}

		[Conditional("DEBUG")]
		private static void AssertKeyUniqueness<TObject, TKey>(IEnumerable<TObject> items, Func<TObject, TKey> keySelector)
		{
			// Items are enumerated twice, and keys are compared with the default equality of TKey.
			var noDupes = items.Count() == items.Select(keySelector).Distinct().Count();
			Debug.Assert(noDupes, "Duplicate keys in one ChangeSet - not supported");
		}
	}
}
