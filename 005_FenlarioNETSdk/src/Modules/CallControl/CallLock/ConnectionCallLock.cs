/*
 * Declares the call-lock contracts for a single connection and for a whole device. Implements the
 * per-connection one using the transport's action and event messages.
 */
using System;
using System.Reactive.Linq;
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;

namespace Fenlario.NET.Sdk.Modules.CallControl.CallLock;

internal interface IConnectionCallLock
{
    IObservable<EventResponseCallLock> TryTakeCallLock(string transportId);

    void ReleaseCallLock(string transportId);
}

internal interface IDeviceCallLock
{
    IObservable<bool> LockHeld { get; }

    IObservable<bool> TryTakeCallLock();

    void ReleaseCallLock();
}

/// <summary>
/// Asks the device connector for the call lock of one connection; the answer comes as an event
/// for the same transport id.
/// </summary>
internal class ConnectionCallLock : IConnectionCallLock
{
    private readonly ITransport transport;

    public ConnectionCallLock(ITransport transport)
    {
        this.transport = transport;
    }

    public IObservable<EventResponseCallLock> TryTakeCallLock(string transportId)
    {
        // Observable.Create defers all work until subscription, so nothing is sent before someone
        // subscribes and each subscriber sends its own request.
        return Observable.Create<EventResponseCallLock>(observer =>
        {
            // Listening starts before the request is written, so a fast reply can't be missed.
            // Take(1) completes after the first reply for this transport id, and replies for other
            // ids are ignored.
            var subscription = transport.DeviceConnectorEvents
                .OfType<EventResponseCallLock>()
                .Where(r => r.TransportId == transportId)
                .Take(1)
                .Subscribe(observer);
            transport.WriteAction(new ActionRequestCallLock(transportId));
            // Disposing this subscription only stops listening; it does not release a lock that
            // was granted.
            return subscription;
        });
    }

    /// <summary>
    /// Sent without waiting for any reply.
    /// </summary>
    public void ReleaseCallLock(string transportId) => transport.WriteAction(new ActionReleaseCallLock(transportId));
}
