/*
 * Turns the raw GNP input for one transport id into a stream of assembled packets. The transport's
 * event stream is filtered down to matching EventGnpInput messages, and their byte payloads go to
 * a PacketAssembler.
 */
using Fenlario.NET.Sdk.ConnectionDetection;
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;
using Fenlario.NET.Sdk.LanvaRen;
using System;
using System.Reactive;
using System.Reactive.Linq;

namespace Fenlario.NET.Sdk.GNP;

internal class GnpMessageListener : IPacketListener
{
    private readonly IPacketAssembler packetAssembler;

    public GnpMessageListener( IDisconnectMonitor disconnectMonitor, ITransport transport, String transportId )
    {
        // TakeUntil ends the input stream at the first Disconnect signal, so nothing reaches the
        // assembler after disconnect.
        packetAssembler =
            new PacketAssembler(
                transport.DeviceConnectorEvents.OfType<EventGnpInput>()
                    .Where( x => x.TransportId == transportId )
                    .Select( message => message.CommandData )
                    .TakeUntil( disconnectMonitor.Disconnect ) );
    }

    public IObservable<Packet> ReceivedPackets => packetAssembler.Packets;
}
