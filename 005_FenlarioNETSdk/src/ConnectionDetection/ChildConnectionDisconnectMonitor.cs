/*
 * Signals that a child behind a parent is lost in one of three ways: the parent disconnects, the
 * parent reports a detach packet for this child's address, or the power-mode detector reports
 * suspension. IsDisconnected becomes true once any of these fires.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.LanvaRen;
using Fenlario.NET.Sdk.ToolsAndHelpers;

namespace Fenlario.NET.Sdk.ConnectionDetection;

internal sealed class ChildConnectionDisconnectMonitor : IDisconnectMonitor
{
    public IObservable<Unit> Disconnect { get; }

    public bool IsDisconnected { get; private set; }

    public ChildConnectionDisconnectMonitor(IConnectionInternal parentConnection, IPowerModeChangeDetector powerModeChangeDetector, Address childAddress)
    {
        // Detach packets carry the child's address in byte 1, which is compared with this
        // monitor's address id.
        var childDetach = parentConnection.GetChannel<IGnpCommunicationChannel>().Events
            .Where(packet => packet.Subcommand == DeviceSubcommand.DetachEvent && packet.Data[1] == childAddress.Id)
            .Noop();

        // Amb follows only whichever of the three sources signals first, and the Do sets the flag
        // as that signal passes through.
        Disconnect = Observable.Amb(parentConnection.OnDisconnect, childDetach, powerModeChangeDetector.WhenIsSuspended)
            .Do(_ => (IsDisconnected) = true)
            .ShareReplayHot(1);
    }
}
