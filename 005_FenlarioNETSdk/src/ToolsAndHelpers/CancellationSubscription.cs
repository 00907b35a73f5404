/*
 * Turns a disconnect signal from a monitor or a connection into a CancellationToken, so that async
 * work stops when the link drops.
 */
using System;
using System.Threading;
using Fenlario.NET.Sdk.ConnectionDetection;
using Fenlario.NET.Sdk.Core.Types;

namespace Fenlario.NET.Sdk.ToolsAndHelpers;

/// <summary>
/// A cancellation token that is cancelled when a disconnect is signalled; disposing it stops
/// listening.
/// </summary>
internal sealed class CancellationSubscription : IDisposable
{
    private readonly CancellationTokenSource source = new();
    private readonly IDisposable subscription;

    private CancellationSubscription(IObservable<System.Reactive.Unit> disconnect)
    {
        // Every disconnect signal calls Cancel; calls after the first leave the token unchanged.
        subscription = disconnect.Subscribe(_ => source.Cancel());
    }

    public static CancellationSubscription From(IDisconnectMonitor monitor) => new(monitor.Disconnect);

    public static CancellationSubscription From(IConnection connection) => new(connection.OnDisconnect);

    public CancellationToken CancellationToken => source.Token;

    public bool IsCancellationRequested => source.IsCancellationRequested;

    public void Dispose()
    {
        // The subscription is dropped before the source is disposed, so later signals never reach
        // a disposed source.
        subscription.Dispose();
        source.Dispose();
    }
}
