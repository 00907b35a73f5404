/*
 * Filters the listener's received packets down to events or to replies, using the type bits parsed
 * from each header.
 */
using System;
using System.Reactive.Linq;

namespace Fenlario.NET.Sdk.LanvaRen
{
    public static class PacketListenerExtensions
    {
        public static IObservable<Packet> EventPackets(this IPacketListener packetListener)
        {
            return packetListener.ReceivedPackets.Where(p => p.Type == PacketType.Event);
        }

        public static IObservable<Packet> ReplyPackets(this IPacketListener packetListener)
        {
            return packetListener.ReceivedPackets.Where(p => p.Type == PacketType.Reply);
        }
    }
}
