using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.LanvaRen;
using System;
using System.Linq;
using System.Reactive.Linq;

namespace Fenlario.NET.Sdk.GNP
{
    internal class HidGnpListener : IPacketListener
    {
        private readonly IPacketAssembler packetAssembler;

        public HidGnpListener(IHidChannel hidChannel)
        {
            // Only LanvaRen input reports are passed on, and their values are assembled into
            // whole packets.
            packetAssembler = new PacketAssembler(
                hidChannel.Input
                .Where(report => report.IsLanvaRen)
                .Select(report => report.Values));
        }

        public IObservable<Packet> ReceivedPackets => packetAssembler.Packets;
    }
}
