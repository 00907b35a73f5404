/*
 * Combines root connection events with the events of children found behind GNP-capable dongles
 * into one stream. Each such dongle gets its own child detector, and an attach event is sent to it
 * when that detector is created. Every non-dongle event passing through the merged stream also has
 * an attach event sent to its device when it supports GNP.
 */
using System;
using System.Reactive.Linq;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.ToolsAndHelpers;

namespace Fenlario.NET.Sdk.ConnectionDetection;

internal class ConnectionDetector : IConnectionDetector
{
    public IObservable<IConnectionEvent> ConnectionEvents { get; }
    private readonly IChildConnectionDetectorFactory childConnectionDetectorFactory;

    public ConnectionDetector(IRootConnectionDetector rootConnectionDetector, IChildConnectionDetectorFactory childConnectionDetectorFactory)
    {
        this.childConnectionDetectorFactory = childConnectionDetectorFactory;

        // Only dongles with GNP support are treated as hosts; SelectMany subscribes to each
        // dongle's child stream and merges it in.
        var childConnectionEvents = rootConnectionDetector.ConnectionEvents
            .Where(connectionEvent => connectionEvent.DeviceType == DeviceType.Dongle && connectionEvent.Connection.SupportsGnp())
            .SelectMany(ListenToChildConnectionEvents);

        ConnectionEvents = rootConnectionDetector.ConnectionEvents
            .Merge(childConnectionEvents)
            .Do(evt =>
            {
                // Dongles are skipped here because ListenToChildConnectionEvents already sent
                // their attach event.
                if (evt.DeviceType != DeviceType.Dongle)
                {
                    SendGnpAttachEvent(evt);
                }
            })
            .Share();
    }

    private IObservable<IConnectionEvent> ListenToChildConnectionEvents(IConnectionEvent parentConnectionEvent)
    {
        var childDetector = childConnectionDetectorFactory.CreateDetectorForParent(parentConnectionEvent);

        SendGnpAttachEvent(parentConnectionEvent);

        return childDetector.ConnectionEvents;
    }

    private static void SendGnpAttachEvent(IConnectionEvent evt)
    {
        // Precondition: an event that supports GNP must carry a GnpAddress, because Value is read
        // below without a check.
        if (evt.SupportsGnp())
        {
            evt.Connection.GnpChannel.SendEvent(GnpCommands.GnpAttachEvent, Array.Empty<int>(), evt.GnpAddress!.Value);
        }
    }
}
