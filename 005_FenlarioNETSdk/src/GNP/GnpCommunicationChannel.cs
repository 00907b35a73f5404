using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.ConnectionDetection;
using Fenlario.NET.Sdk.Core;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.LanvaRen;
using Fenlario.NET.Sdk.ToolsAndHelpers;

namespace Fenlario.NET.Sdk.GNP
{
    using MessageData = PacketData;

    internal class GnpCommunicationChannelConfig
    {
        public GnpCommunicationChannelConfig(Address source)
        {
            Source = source;
        }

        public Address Source { get; }
    }

    // Implements GNP by converting calls to Read/Write/SendEvent to GNP packets.
    // Packets are sent to the device using the provided packet dispatcher function.
    // Incoming event packages are filtered from the packet listener and
    // supplied as an observable from the Events member.
    // Other incoming packages are routed to the packet dispatcher.
    internal class GnpCommunicationChannel : IGnpCommunicationChannel
    {
        /// <summary>
        /// Configuration supplies the Source address stamped on every outgoing packet.
        /// </summary>
        private readonly GnpCommunicationChannelConfig config;
        private readonly IDisconnectMonitor disconnectMonitor;
        private readonly IPacketDispatcher dispatcher;

        public string Description => "GNP";

        public GnpCommunicationChannel(GnpCommunicationChannelConfig config, IDisconnectMonitor disconnectMonitor,
            IPacketListener listener, IPacketDispatcher dispatcher)
        {
            this.config = config;
            this.disconnectMonitor = disconnectMonitor;
            this.dispatcher = dispatcher;
            // Only event-type packets reach Events; replies to reads and writes are left to the
            // dispatcher.
            Events = listener.ReceivedPackets.Where(p => p.Type == PacketType.Event);
        }

        public TimeSpan DefaultTimeout => dispatcher.ReplyTimeout;

        public IObservable<Packet> Events { get; }

        public async Task<MessageData> Read(Address destination, Subcommand subcommand, MessageData packetData, TimeSpan timeout)
        {
            var request = new Packet(destination, config.Source, PacketId.Unset(), PacketType.Read, subcommand, packetData);
            var response = await SendAndWaitForReply(request, timeout);
            return response.Data;
        }

        public async Task Write(Address destination, Subcommand subcommand, MessageData packetData, TimeSpan timeout)
        {
            var request = new Packet(destination, config.Source, PacketId.Unset(), PacketType.Write, subcommand, packetData);
            await SendAndWaitForReply(request, timeout);
        }

        /// <summary>
        /// No reply is awaited and the disconnect check in SendAndWaitForReply is skipped, so
        /// events go straight to the dispatcher.
        /// </summary>
        public void SendEvent(Address destination, Subcommand subcommand, MessageData packetData) =>
            dispatcher.Send(new Packet(destination, config.Source, PacketId.Unset(), PacketType.Event, subcommand, packetData));

        // Sends a packet and waits for a reply.
        // The exceptions defined in GnpException are converted into more specific exceptions.
        private async Task<Packet> SendAndWaitForReply(Packet packet, TimeSpan timeout)
        {
            // Fails fast so no lock is taken and no packet is written for a device already known
            // to be gone.
            if (disconnectMonitor.IsDisconnected)
            {
                // Device is already disconnected, so don't attempt to send anything
                throw new DeviceDisconnectedException();
            }

            // Disposed when the method exits, whether the wait returns or throws.
            using var disconnectCancellation = CancellationSubscription.From(disconnectMonitor);
            try
            {
                // Any cancellation of this wait is reported as a disconnect below; timeouts and
                // other NACKs pass through unchanged.
                return await dispatcher.SendAndWaitForReply(packet, timeout, disconnectCancellation.CancellationToken);
            }
            catch (TaskCanceledException)
            {
                throw new DeviceDisconnectedException();
            }
            catch (LanvaRen.NackException ex) when ((Subcommand) ex.Nack == (Subcommand) NackSubcommand.TransmitFailed && disconnectMonitor.IsDisconnected)
            {
                // TransmitFailed counts as a disconnect only if the monitor already says so;
                // otherwise the NackException propagates as it is.
                throw new DeviceDisconnectedException();
            }
            catch (LanvaRen.NackException ex) when ((Subcommand) ex.Nack == (Subcommand) NackSubcommand.UnknownCmd || (Subcommand) ex.Nack == (Subcommand) NackSubcommand.UnknownSubCmd)
            {
                // Both unknown-command and unknown-subcommand refusals map here, keeping the NACK
                // as the inner exception.
                throw new FeatureNotSupportedException("The device doesn't implement this feature", ex);
            }
        }
    }
}
