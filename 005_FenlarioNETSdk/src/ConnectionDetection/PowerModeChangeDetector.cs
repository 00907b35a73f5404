/*
 * Turns power mode change events from the transport into three streams: every reported mode, a
 * Unit signal on suspend, and a Unit signal on return to normal.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;
using Fenlario.NET.Sdk.ToolsAndHelpers;

namespace Fenlario.NET.Sdk.ConnectionDetection;

internal class PowerModeChangeDetector : IPowerModeChangeDetector
{
    public PowerModeChangeDetector(ITransport transport)
    {
        // No Share is applied, so each subscription subscribes separately to the transport events.
        WhenPowerModeChanged = transport.DeviceConnectorEvents
                                        .OfType<EventPowerModeChange>()
                                        .Select(x => x.PowerMode);

        // Modes other than Suspend and Normal show up only in WhenPowerModeChanged.
        WhenIsSuspended = WhenPowerModeChanged.Where(x => x == PowerMode.Suspend)
                                              .Noop();

        WhenIsResumed = WhenPowerModeChanged.Where(x => x == PowerMode.Normal)
                                            .Noop();
    }

    public IObservable<PowerMode> WhenPowerModeChanged { get; }

    public IObservable<Unit> WhenIsSuspended { get; }

    public IObservable<Unit> WhenIsResumed { get; }
}
