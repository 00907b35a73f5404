using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.ToolsAndHelpers;

internal static class RxHelpers
{
    /// <summary>
    /// Builds the observable on subscription, so an exception thrown while building it reaches the
    /// subscriber's OnError instead of the caller.
    /// </summary>
    public static IObservable<T> FailAsync<T>(Func<IObservable<T>> factory)
    {
        return Observable.Defer(() =>
        {
            try
            {
                return factory();
            }
            catch (Exception e)
            {
                return Observable.Throw<T>(e);
            }
        });
    }

    /// <summary>
    /// For RetryWhen: waits attempt² × delayMs before each retry and fails after maxRetries.
    /// </summary>
    public static Func<IObservable<Exception>, IObservable<long>> ScalingRetryStrategy(int maxRetries, int delayMs)
    {
        return attempts => attempts.SelectMany((ex, counter) =>
        {
            var count = counter + 1;
            if (count > maxRetries) return Observable.Throw<long>(ex);
            return Observable.Timer(TimeSpan.FromMilliseconds(count * count * delayMs));
        });
    }

    public static IObservable<T> Share<T>(this IObservable<T> source) => source.Publish().RefCount();

    public static IObservable<Unit> Noop<T>(this IObservable<T> source) => source.Select(_ => Unit.Default);

    public static IObservable<T> WhereNotNull<T>(this IObservable<T> source) where T : class => source.Where(x => x != null);

    /// <summary>
    /// Runs the async selector for each item, one at a time and in order.
    /// </summary>
    public static IObservable<TResult> SelectAsync<T, TResult>(this IObservable<T> source, Func<T, Task<TResult>> selector)
        => source.Select(x => Observable.FromAsync(() => selector(x))).Concat();

    /// <summary>
    /// Connected at once and replaying the last bufferSize items to late subscribers.
    /// </summary>
    public static IObservable<T> ShareReplayHot<T>(this IObservable<T> source, int bufferSize = 1)
    {
        var replay = source.Replay(bufferSize);
        replay.Connect();
        return replay;
    }

    /// <summary>
    /// Connected at once and handing the last item (after completion) to every subscriber.
    /// </summary>
    public static IObservable<T> ShareLastHot<T>(this IObservable<T> source)
    {
        var last = source.TakeLast(1).Replay(1);
        last.Connect();
        return last;
    }

    public static IObservable<T> ShareLast<T>(this IObservable<T> source) => source.TakeLast(1).Replay(1).RefCount();
}

internal static class Noop
{
    public static void Param<T>(T _) { }

    public static void Void() { }
}
