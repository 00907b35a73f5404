using System;
using System.Reactive.Linq;
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.GNP.Types;

namespace Fenlario.NET.Sdk.ConnectionDetection;

internal static class GnpUtils
{
    public static IObservable<T> ReadWithExponentialBackoff<T>(this IConnectionGnpChannel channel, IGnpReadCommand<T> cmd, GnpAddress dst)
    {
        // Defer issues a fresh read on every retry instead of replaying the first result; each
        // attempt waits up to 2500.
        return Observable.Defer(() => channel.Read(cmd, dst, ConnectionGnpChannel.DefaultRequestTimeoutMs))
            .RetryWhen(NoReplyRetryStrategy.Default.Strategy());
    }

    /// <summary>
    /// Ignores <see cref="UnsupportedRequestException"/> thrown by <paramref name="source"/>
    /// and emits the specified <paramref name="defaultValue"/> instead.
    /// </summary>
    public static IObservable<T> IfNotSupportedUse<T>(this IObservable<T> source, T defaultValue)
    {
        // Only unsupported requests are replaced; every other error still flows to subscribers.
        return source.Catch<T, UnsupportedRequestException>(ex => Observable.Return(defaultValue));
    }

    /// <summary>
    /// Ignores <see cref="UnsupportedRequestException"/> thrown by <paramref name="source"/>
    /// and emits value from <paramref name="defaultValueGenerator"/> instead.
    /// </summary>
    public static IObservable<T> IfNotSupportedUse<T>(this IObservable<T> source, Func<T> defaultValueGenerator)
    {
        // The generator runs only when the request is unsupported, not on subscription.
        return source.Catch<T, UnsupportedRequestException>(ex => Observable.Return(defaultValueGenerator()));
    }
}
