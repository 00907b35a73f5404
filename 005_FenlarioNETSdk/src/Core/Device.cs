/*
 * Groups the connections that belong to one physical device and exposes them as reactive streams.
 * Identity fields are fixed once from the connection event given to the constructor. AddConnection
 * appends each connection to a snapshot list and registers a per-address GNP channel when the
 * connection has one. It also subscribes to the connection's disconnect so that the same steps are
 * undone exactly once. The device-level GnpChannel is a proxy over the live set of per-connection
 * channels, so it follows connections as they come and go.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Fenlario.NET.Sdk.ConnectionDetection;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.GNP.PacketTransforms;

namespace Fenlario.NET.Sdk.Core;

internal record DeviceId(string Id) : IDeviceId
{
    public override string ToString() => Id;
}

/// <summary>
/// A device as found by the first connection event for it; later connections to the same device
/// (same serial number) join it.
/// </summary>
internal class Device : IDevice
{
    private readonly BehaviorSubject<IReadOnlyList<IConnection>> connections = new(Array.Empty<IConnection>());
    private readonly Subject<IConnection> added = new();
    private readonly Subject<IConnection> removed = new();
    private readonly ObservableCollection<IDeviceComponentGnpChannel> gnpChannels = new();
    private readonly object gate = new();

    public Device(IConnectionEvent connectionEvent)
    {
        SerialNumbers = connectionEvent.SerialNumbers;
        // The first non-empty serial number becomes the id. With no usable serial number it falls
        // back to the connection event's transport id.
        Id = new DeviceId(SerialNumbers.FirstOrDefault(s => !string.IsNullOrEmpty(s)) ?? connectionEvent.TransportId);
        Name = connectionEvent.Name;
        Type = connectionEvent.DeviceType;
        VendorId = connectionEvent.Vid;
        ProductId = connectionEvent.Pid;
        // The proxy is built over gnpChannels, which starts empty and is filled only by
        // AddConnection. Events pass through a remapper given Hs1Addr, and the third argument is a
        // predicate that returns true for every input.
        GnpChannel = new ProxyGnpChannel(gnpChannels, new DongleAddressRemapper(GNP.Types.GnpAddress.Hs1Addr), _ => true);
    }

    public IDeviceId Id { get; }
    public string Name { get; }
    public DeviceType Type { get; }
    public int VendorId { get; }
    public int ProductId { get; }
    public IReadOnlyList<string> SerialNumbers { get; }

    public IGnpChannel GnpChannel { get; }

    public IReadOnlyList<IConnection> CurrentConnections => connections.Value;
    public IObservable<IReadOnlyList<IConnection>> ConnectionList => connections.AsObservable();
    public IObservable<IConnection> ConnectionAdded => added.AsObservable();
    public IObservable<IConnection> ConnectionRemoved => removed.AsObservable();

    public void AddConnection(IConnectionEvent connectionEvent)
    {
        var connection = connectionEvent.Connection;
        // The back-reference is set before the connection is published, so ConnectionAdded and
        // ConnectionList subscribers already see it attached to this device.
        connection.Device = this;
        // A new list is built and published on each change, so a CurrentConnections snapshot is
        // never mutated later. The lock keeps two concurrent updates from both appending to the
        // same old list and losing one entry.
        lock (gate)
            connections.OnNext(connections.Value.Append(connection).ToList());
        IDeviceComponentGnpChannel gnpChannel = null;
        // Only connections with both a GNP channel and a known GNP address take part in the
        // device's GNP proxy.
        if (connection.GnpChannel != null && connectionEvent.GnpAddress != null)
        {
            gnpChannel = new DeviceComponentGnpChannel(connection.GnpChannel, connectionEvent.GnpAddress.Value, connection);
            gnpChannels.Add(gnpChannel);
        }
        added.OnNext(connection);
        // Take(1) makes the cleanup run once per connection. The captured gnpChannel is null when
        // none was registered, so nothing is removed for it.
        connection.OnDisconnect.Take(1).Subscribe(_ =>
        {
            if (gnpChannel != null)
                gnpChannels.Remove(gnpChannel);
            // Filtering by reference removes only this connection instance and keeps the rest of
            // the list in order.
            lock (gate)
                connections.OnNext(connections.Value.Where(c => c != connection).ToList());
            removed.OnNext(connection);
        });
    }

    public override string ToString() => $"{Name} ({Id})";
}

internal static class DeviceExtensions
{
    /// <summary>
    /// Works only for devices created as Device; any other IDevice makes the cast throw
    /// InvalidCastException.
    /// </summary>
    public static IGnpChannel GetGnpChannel(this IDevice device) => ((Device)device).GnpChannel;
}
