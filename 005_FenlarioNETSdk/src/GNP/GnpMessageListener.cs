using System;
using System.Reactive;
using System.Reactive.Linq;
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.ConnectionDetection;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;
using Fenlario.NET.Sdk.LanvaRen;

namespace Fenlario.NET.Sdk.GNP
{
    // Intercepts event messages coming from the device and destined for GNP
    // and sends it to the packet assembler.
    // The Disconnect observable from the disconnect monitor is used to
    // complete the observables which terminates any subscribers, staleing or not.
    internal class GnpMessageListener : IPacketListener
    {
        private readonly IPacketAssembler packetAssembler;

        public GnpMessageListener(IDisconnectMonitor disconnectMonitor, ITransport transport, string transportId)
        {
            // Only input for this transportId is assembled. TakeUntil completes the byte stream on
            // disconnect, which ends the assembled packet stream and its subscribers.
            packetAssembler = new PacketAssembler(transport.DeviceConnectorEvents
                .OfType<EventGnpInput>()
                .Where((x) => x.TransportId == transportId)
                .Select((message) => message.CommandData)
                .TakeUntil(disconnectMonitor.Disconnect)
            );
        }

        public IObservable<Packet> ReceivedPackets => packetAssembler.Packets;
    }
}
