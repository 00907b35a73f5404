/*
 * Assembles connection objects from layered channels. A root device gets a HID channel plus, when
 * a GNP channel can be created, the raw GNP channel and a default GNP channel bound to a probed
 * address. A child gets channels layered over its parent's HID channel, with GNP traffic filtered
 * to the child's address. Each connection gets its own disconnect monitor, which the GNP channel
 * factory also receives. Root creation awaits address probing and a device-type read, and for
 * dongles it restricts incoming packets to the base address and remaps them before building the
 * default channel.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.Core;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.GNP.PacketTransforms;
using Fenlario.NET.Sdk.GNP.Serialization;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.LanvaRen;
using Fenlario.NET.Sdk.ToolsAndHelpers;

namespace Fenlario.NET.Sdk.ConnectionDetection;

/**
 * Responsible for creating Connections and associations the various IO pieces that facilitate communication.
 */
internal class ConnectionFactory(ILogger logger, ITransport transport, IGnpChannelFactory gnpChannelFactory, IPowerModeChangeDetector powerModeChangeDetector, IGnpAddressProbe gnpAddressProbe) : IConnectionFactory
{
    public async Task<IConnectionInternal> CreateConnection(string transportId, HidDescriptor descriptor, ConnectionType connectionType)
    {
        // A root connection's lifetime is tracked by this transport-based monitor, and the HID
        // channel also gets the detach stream built next.
        var disconnectMonitor = new RootConnectionDisconnectMonitor(transportId, transport);
        var id = new RootConnectionId(transportId);
        var detach = GetDetach(transportId);
        var nakedHidChannel = new Comm.HidChannel(id, detach, descriptor, transport, logger);

        var rawGnpChannel = gnpChannelFactory.CreateGnpChannel(transportId, nakedHidChannel, disconnectMonitor);

        var legacyGnp = gnpChannelFactory.CreateLegacyGnpChannel(rawGnpChannel);
        List<ICommunicationChannel> channels =
        [
            new Comm.Hid.HidChannel(nakedHidChannel)
        ];

        // When no GNP channel is created, the GNP steps are skipped and the channel list holds
        // only the HID channel.
        if (rawGnpChannel != null)
        {
            channels.Add(rawGnpChannel);

            // The token follows the disconnect monitor so probing can stop once the device is
            // gone; it is disposed when this block ends.
            using var cancellation = CancellationSubscription.From(disconnectMonitor);
            // Probing uses a retrying wrapper and the default address list; the chosen address is
            // then used for the device-type read.
            var supportedAddress = await gnpAddressProbe.GetPreferredGnpAddress(rawGnpChannel.WithRetry(), null, cancellation.CancellationToken);
            var deviceType = await GetDeviceType(rawGnpChannel, supportedAddress);
            var hostChannel = rawGnpChannel;

            // For dongles, only packets whose source is the base address reach the host channel,
            // and addresses pass through a remapper built with GNP address 4.
            if (deviceType == DeviceType.Dongle)
            {
                hostChannel = new FilteredGnpCommunicationChannel(rawGnpChannel, p => p.Source == Address.Base, new DongleAddressRemapper((GnpAddress)4));
            }

            var channel = new DefaultGnpChannel(hostChannel, supportedAddress);

            channels.Add(channel);
        }

        return Core.Connection.CreateRoot(transportId, connectionType, disconnectMonitor, nakedHidChannel, legacyGnp, new ChannelCollection(channels));
    }

    public async Task<IConnectionInternal> CreateChildConnection(IConnectionInternal parentConnection, Address address)
    {
        // A child shares the parent's transport id and HID channel, and its lifetime comes from
        // the child disconnect monitor.
        var disconnectMonitor = new ChildConnectionDisconnectMonitor(parentConnection, powerModeChangeDetector, address);

        IGnpCommunicationChannel? rawGnpChannel = gnpChannelFactory.CreateGnpChannel(parentConnection.Id.TransportId, parentConnection.HidChannel, disconnectMonitor);
        var legacyGnp = gnpChannelFactory.CreateLegacyGnpChannel(rawGnpChannel);

        List<ICommunicationChannel> channels =
        [
            new Comm.Hid.HidChannel(parentConnection.HidChannel)
        ];

        if (rawGnpChannel != null)
        {
            // The filter keeps only packets from this child's address,
            // and addresses are remapped to this child.
            IGnpCommunicationChannel gnpChannel = new FilteredGnpCommunicationChannel(rawGnpChannel, p => p.Source == address, new DongleAddressRemapper(address));
            channels.Add(gnpChannel);

            // The default channel targets the child's own address, which is converted to a byte
            // and looked up again.
            var gnpCommunicationChannel = new DefaultGnpChannel(gnpChannel, Address.Get((byte)address));
            channels.Add(gnpCommunicationChannel);
        }

        return Core.Connection.CreateChild(parentConnection, address, legacyGnp, disconnectMonitor, new ChannelCollection(channels));
    }

    /// <summary>
    /// Emits one value when the device connector reports a detach for this transport id, then
    /// completes because of Take(1).
    /// </summary>
    private IObservable<Unit> GetDetach(string transportId)
    {
        return transport.DeviceConnectorEvents
            .OfType<EventDetach>()
            .Where(jsonEvent => jsonEvent.Id == transportId)
            .Noop()
            .Take(1)
            .ShareReplayHot();
    }

    static Task<DeviceType> GetDeviceType(IGnpCommunicationChannel gnpChannel, Address gnpAddress)
    {
        return gnpChannel
            .Read(gnpAddress, IdentSubcommand.Type)
            .Deserialize(d =>
            {
                // The response is length-checked for two bytes, and byte 1 is taken as the device
                // type.
                d.CheckLength(2);
                return (DeviceType)d[1];
            });
    }
}
