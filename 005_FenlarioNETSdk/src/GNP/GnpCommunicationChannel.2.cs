/*
 * Sends GNP requests through a packet dispatcher and exposes incoming event packets from a
 * listener. Read and Write build GET and SET packets from the configured source address and wait
 * through SendAndWaitForReply. That method uses the disconnect monitor to turn
 * disconnection-related failures into DeviceDisconnectedException. SendEvent hands an EVENT packet
 * to the dispatcher without waiting and without checking the monitor.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.ConnectionDetection;
using Fenlario.NET.Sdk.Core;
using Fenlario.NET.Sdk.LanvaRen;
using Fenlario.NET.Sdk.ToolsAndHelpers;

namespace Fenlario.NET.Sdk.GNP
{
    /// <summary>
    /// Configuration for a <see cref="GnpCommunicationChannel"/>.
    /// </summary>
    internal class GnpCommunicationChannelConfig
    {
        public GnpCommunicationChannelConfig(Address source)
        {
            Source = source;
        }

        /// <summary>
        /// The source address of packets sent by the channel.
        /// </summary>
        public Address Source { get; }
    }

    /// <summary>
    /// An implementation of a GNP communication protocol using dispatcher and listener as transport.
    /// </summary>
    /// <seealso cref="IGnpCommunicationChannel" />
    internal class GnpCommunicationChannel : IGnpCommunicationChannel
    {
        private readonly GnpCommunicationChannelConfig config;
        private readonly IDisconnectMonitor disconnectMonitor;
        private readonly IPacketDispatcher dispatcher;  
        
        /// <inheritdoc />
        public string Description { get { return "GNP"; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="GnpCommunicationChannel"/> class.
        /// </summary>
        /// <param name="config">The configuration.</param>
        /// <param name="disconnectMonitor">The disconnect monitor.</param>
        /// <param name="listener">The packet listener.</param>
        /// <param name="dispatcher">The packet dispatcher.</param>
        public GnpCommunicationChannel(GnpCommunicationChannelConfig config, IDisconnectMonitor disconnectMonitor, IPacketListener listener, IPacketDispatcher dispatcher)
        {
            this.config = config;
            this.disconnectMonitor = disconnectMonitor;
            this.dispatcher = dispatcher;
            // Filtered once at construction, so replies and any other packet types from the
            // listener never appear on Events.
            Events = listener.ReceivedPackets.Where(p => p.Type == PacketType.EVENT);
        }

        /// <inheritdoc />
        public TimeSpan DefaultTimeout { get { return dispatcher.ReplyTimeout; } }

        /// <inheritdoc />
        public IObservable<Packet> Events { get; }

        /// <inheritdoc />
        public async Task<PacketData> Read(Address destination, Subcommand subcommand, PacketData packetData, TimeSpan timeout)
        {
            // A GET carrying the caller's payload; only the Data of the reply is returned.
            var packet = new Packet(destination, config.Source, PacketId.Unset(), PacketType.GET, subcommand, packetData);
            var reply = await SendAndWaitForReply(packet, timeout);
            return reply.Data;
        }

        /// <inheritdoc />
        public async Task Write(Address destination, Subcommand subcommand, PacketData packetData, TimeSpan timeout)
        {
            var packet = new Packet(destination, config.Source, PacketId.Unset(), PacketType.SET, subcommand, packetData);
            // The reply is awaited so that failures propagate; its content is discarded.
            await SendAndWaitForReply(packet, timeout);
        }

        /// <inheritdoc />
        public void SendEvent(Address destination, Subcommand subcommand, PacketData packetData)
        {
            var packet = new Packet(destination, config.Source, PacketId.Unset(), PacketType.EVENT, subcommand, packetData);
            dispatcher.Send(packet);
        }
        
        private async Task<Packet> SendAndWaitForReply(Packet packet, TimeSpan timeout)
        {
            // Fails fast without sending anything when the monitor already reports a disconnect.
            if (disconnectMonitor.IsDisconnected)
            {
                throw new DeviceDisconnectedException();
            }

            // Ties a cancellation token to the disconnect monitor for the duration of this
            // request. The using block disposes that subscription once the reply arrives or the
            // call fails.
            using (var disconnectCancellation = CancellationSubscription.From(disconnectMonitor))
            {
                try
                {
                    var reply = await dispatcher.SendAndWaitForReply(packet, timeout, disconnectCancellation.CancellationToken);
                    return reply;
                }
                catch (TaskCanceledException)
                {
                    // Any cancellation during the wait is reported as a disconnect, since the
                    // token handed to the dispatcher comes from the disconnect monitor.
                    throw new DeviceDisconnectedException();
                }
                catch (LanvaRen.NackException e) when (e.Nack == NackSubcommand.TransmitFailed && disconnectMonitor.IsDisconnected)
                {
                    // A TransmitFailed NACK counts as a disconnect only if the monitor already
                    // reports one. Other NACKs, and TransmitFailed while still connected,
                    // propagate unchanged. This catches the LanvaRen NackException, not the
                    // NackException type declared in this namespace.
                    throw new DeviceDisconnectedException();
                }
            }
        }
    }
}
