using System;
using System.Collections.Generic;
using System.Reactive;
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.GNP;

namespace Fenlario.NET.Sdk.Core.Types;

public enum DeviceType : byte
{
    Any = 0,
    Headset = 1,
    Dongle = 2,
    Speakerphone = 3,
    BaseStation = 4
}

public enum ConnectionType
{
    Usb,
    Bluetooth
}

/// <summary>
/// A way of talking to a device over a connection (HID, GNP, ...).
/// </summary>
public interface ICommunicationChannel
{
    string Description { get; }
}

public interface IDisconnectable
{
    IObservable<Unit> OnDisconnect { get; }

    bool IsConnected { get; }

    bool IsEqual(IDisconnectable other);
}

public interface IConnectionId
{
    string TransportId { get; }
}

/// <summary>
/// One path to a device: a USB attachment, or a headset behind a dongle.
/// </summary>
public interface IConnection : IDisconnectable
{
    IConnectionId Id { get; }

    bool TryGetChannel<T>(out T channel) where T : class, ICommunicationChannel;

    T GetChannel<T>() where T : class, ICommunicationChannel;
}

internal interface IConnectionInternal : IConnection
{
    IConnectionInternal ParentConnection { get; }

    IDevice Device { get; set; }

    IHidChannel HidChannel { get; }

    /// <summary>
    /// Null when the connection has no GNP.
    /// </summary>
    IConnectionGnpChannel GnpChannel { get; }

    bool SupportsGnp();
}

public interface IDeviceId
{
    string Id { get; }
}

/// <summary>
/// A device the SDK has found, with all the connections it is reached over.
/// </summary>
public interface IDevice
{
    IDeviceId Id { get; }

    string Name { get; }

    DeviceType Type { get; }

    int VendorId { get; }

    int ProductId { get; }

    IReadOnlyList<string> SerialNumbers { get; }

    IReadOnlyList<IConnection> CurrentConnections { get; }

    IObservable<IReadOnlyList<IConnection>> ConnectionList { get; }

    IObservable<IConnection> ConnectionAdded { get; }

    IObservable<IConnection> ConnectionRemoved { get; }
}

/// <summary>
/// The SDK's entry: the devices it has found.
/// </summary>
public interface IApi
{
    IReadOnlyList<IDevice> CurrentDevices { get; }

    IObservable<IReadOnlyList<IDevice>> DeviceList { get; }

    IObservable<IDevice> DeviceAdded { get; }

    IObservable<IDevice> DeviceRemoved { get; }
}
