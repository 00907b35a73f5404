/*
 * Declares the parts of connection detection. Detectors publish IConnectionEvents for root
 * connections and for child connections found behind a parent. Factories build connections and
 * events, while the GNP address probe and the serial number reader supply an address and serial
 * numbers. Disconnect and power-mode monitors report connection loss, suspend and resume.
 * BasicUsbDeviceConnectionEvent covers USB devices that cannot be queried over GNP.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Threading;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.LanvaRen;

namespace Fenlario.NET.Sdk.ConnectionDetection;

internal interface IDisconnectMonitor
{
    /// <summary>
    /// Signals the disconnect; IsDisconnected gives the same state for polling.
    /// </summary>
    IObservable<Unit> Disconnect { get; }

    bool IsDisconnected { get; }
}

internal interface IConnectionEvent
{
    IReadOnlyList<string> SerialNumbers { get; }
    int Vid { get; }
    int Pid { get; }
    string Name { get; }
    GnpAddress? GnpAddress { get; }
    DeviceType DeviceType { get; }
    string TransportId { get; }
    IConnectionInternal Connection { get; }
    IConnectionId ConnectionId { get; }
    bool IsRootConnection { get; }
    bool IsConnectedThroughDongle { get; }

    bool SupportsGnp();
}

internal interface IConnectionEventFactory
{
    Task<IConnectionEvent> CreateFrom(IConnectionInternal connection, Address address, DeviceType deviceType, int vendorId);
}

internal interface IConnectionFactory
{
    Task<IConnectionInternal> CreateConnection(string transportId, HidDescriptor descriptor, ConnectionType connectionType);

    Task<IConnectionInternal> CreateChildConnection(IConnectionInternal parentConnection, Address address);
}

internal interface IGnpAddressProbe
{
    Task<Address> GetPreferredGnpAddress(IGnpCommunicationChannel gnpChannel, IEnumerable<Address> candidateAddresses = null, CancellationToken cancellationToken = default);
}

internal interface IPowerModeChangeDetector
{
    IObservable<PowerMode> WhenPowerModeChanged { get; }

    IObservable<Unit> WhenIsSuspended { get; }

    IObservable<Unit> WhenIsResumed { get; }
}

internal interface ISerialNumberReader
{
    Task<IReadOnlyList<string>> ReadSerialNumbers(IGnpCommunicationChannel gnpChannel, Address address);
}

internal interface IConnectionDetector
{
    IObservable<IConnectionEvent> ConnectionEvents { get; }
}

internal interface IRootConnectionDetector : IConnectionDetector
{
}

internal interface IChildConnectionDetector : IConnectionDetector
{
}

internal interface IChildConnectionDetectorFactory
{
    /// <summary>
    /// Creates a separate detector for each parent event, which watches the connections reachable
    /// through that parent.
    /// </summary>
    IChildConnectionDetector CreateDetectorForParent(IConnectionEvent parentEvent);
}

/// <summary>
/// A USB device without GNP: only what the attach event told.
/// </summary>
internal class BasicUsbDeviceConnectionEvent : ConnectionEvent
{
    public BasicUsbDeviceConnectionEvent(IConnectionInternal connection, int vid, int pid, string name)
    {
        Connection = connection;
        Vid = vid;
        Pid = pid;
        Name = name;
        // With no serial numbers, Api's serial intersection never matches an existing device, so
        // every such event creates a new device.
        SerialNumbers = Array.Empty<string>();
        DeviceType = DeviceType.Any;
    }
}
