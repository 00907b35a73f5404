/*
 * Defines connection ids and the Connection class. A root id is just the transport id; a child id
 * adds the device's GNP address behind that transport. A root connection gets its own HID channel,
 * while a child reuses its parent's HID channel and gets its own GNP channel and channel
 * collection. Connected state and the disconnect signal come from the IDisconnectMonitor, and
 * typed channels are looked up in the ChannelCollection.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.ConnectionDetection;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.LanvaRen;

namespace Fenlario.NET.Sdk.Core;

internal record RootConnectionId(string TransportId) : IConnectionId
{
    /// <summary>
    /// For example, transport "usb1" prints as "usb1".
    /// </summary>
    public override string ToString() => TransportId;
}

/// <summary>
/// A device behind a dongle: the dongle's transport and the device's GNP address.
/// </summary>
internal record ChildConnectionId(string TransportId, int Address) : IConnectionId
{
    /// <summary>
    /// For example, transport "usb1" and address 3 print as "usb1/3".
    /// </summary>
    public override string ToString() => $"{TransportId}/{Address}";
}

internal class Connection : IConnectionInternal
{
    private readonly IDisconnectMonitor disconnectMonitor;
    private readonly ChannelCollection channels;

    /// <summary>
    /// Private, so connections are made only through CreateRoot or CreateChild.
    /// </summary>
    private Connection(IConnectionId id, IConnectionInternal parentConnection, IDisconnectMonitor disconnectMonitor,
        IHidChannel hidChannel, IConnectionGnpChannel gnpChannel, ChannelCollection channels)
    {
        Id = id;
        ParentConnection = parentConnection;
        this.disconnectMonitor = disconnectMonitor;
        HidChannel = hidChannel;
        GnpChannel = gnpChannel;
        this.channels = channels;
    }

    public static IConnectionInternal CreateRoot(string transportId, ConnectionType connectionType, IDisconnectMonitor disconnectMonitor,
        IHidChannel hidChannel, IConnectionGnpChannel gnpChannel, ChannelCollection channels)
        => new Connection(new RootConnectionId(transportId), null, disconnectMonitor, hidChannel, gnpChannel, channels);

    public static IConnectionInternal CreateChild(IConnectionInternal parentConnection, Address address, IConnectionGnpChannel gnpChannel,
        IDisconnectMonitor disconnectMonitor, ChannelCollection channels)
        => new Connection(new ChildConnectionId(parentConnection.Id.TransportId, address.Id), parentConnection, disconnectMonitor,
            parentConnection.HidChannel, gnpChannel, channels);

    public IConnectionId Id { get; }

    public IConnectionInternal ParentConnection { get; }

    /// <summary>
    /// Settable, so the owning device can be attached after the connection is created.
    /// </summary>
    public IDevice Device { get; set; }

    public IHidChannel HidChannel { get; }

    public IConnectionGnpChannel GnpChannel { get; }

    public IObservable<Unit> OnDisconnect => disconnectMonitor.Disconnect;

    public bool IsConnected => !disconnectMonitor.IsDisconnected;

    /// <summary>
    /// A null GnpChannel means the connection has no GNP support.
    /// </summary>
    public bool SupportsGnp() => GnpChannel != null;

    public bool TryGetChannel<T>(out T channel) where T : class, ICommunicationChannel => channels.TryGet(out channel);

    /// <summary>
    /// Unlike TryGetChannel, a missing channel throws FeatureNotSupportedException naming this
    /// connection's id.
    /// </summary>
    public T GetChannel<T>() where T : class, ICommunicationChannel
    {
        if (!channels.TryGet(out T channel))
            throw new FeatureNotSupportedException($"The connection {Id} has no {typeof(T).Name}.");
        return channel;
    }

    /// <summary>
    /// Ids are records and compare by value; for example, two separate ChildConnectionId("usb1", 3)
    /// instances are equal.
    /// </summary>
    public bool IsEqual(IDisconnectable other) => other is IConnection connection && Equals(connection.Id, Id);

    public override string ToString() => Id.ToString();
}
