/*
 * Signals once when the transport reports a detach for the given transport id, and records that in
 * IsDisconnected.
 */
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;
using Fenlario.NET.Sdk.ToolsAndHelpers;
using System;
using System.Reactive;
using System.Reactive.Linq;

namespace Fenlario.NET.Sdk.ConnectionDetection;

internal sealed class RootConnectionDisconnectMonitor : IDisconnectMonitor
{
    public RootConnectionDisconnectMonitor(string transportId, ITransport transport)
    {
        // Take(1) completes the stream after the first matching detach; IsDisconnected is set only
        // when that event passes through this pipeline.
        Disconnect =
            transport.DeviceConnectorEvents
                     .OfType<EventDetach>()
                     .Where(evt => evt.Id == transportId)
                     .Noop()
                     .Take(1)
                     .Do(_ => IsDisconnected = true)
                     .ShareReplayHot();
    }

    public IObservable<Unit> Disconnect { get; }

    public bool IsDisconnected { get; private set; }
}
