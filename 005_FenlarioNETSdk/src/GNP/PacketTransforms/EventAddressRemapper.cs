/*
 * Rewrites the source of packets that come from the headset-over-USB address to one fixed address,
 * for both the public Packet type and the internal GnpPacket type. Packets from any other source
 * are returned as the same instance. Matching packets are copied with every other field kept.
 */
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.LanvaRen;

namespace Fenlario.NET.Sdk.GNP.PacketTransforms
{
    internal interface IEventAddressRemapper
    {
        Packet RemapAddress(Packet packet);

        GnpPacket RemapAddress(GnpPacket packet);
    }

    /// <summary>
    /// A dongle reports events of its headset from the headset-over-USB address; they are given
    /// the address the headset is known under.
    /// </summary>
    internal class DongleAddressRemapper : IEventAddressRemapper
    {
        private readonly GnpAddress address;

        public DongleAddressRemapper(GnpAddress address)
        {
            this.address = address;
        }

        /// <summary>
        /// Converts the public Address to GnpAddress through its byte value, so both overloads
        /// substitute the same address.
        /// </summary>
        public DongleAddressRemapper(Address address) : this((GnpAddress)address.ToByte())
        {
        }

        public Packet RemapAddress(Packet packet)
        {
            if (packet.Source != Address.HeadsetViaUsb)
                return packet;
            // Destination, packet id, type, subcommand and data are copied; only the source
            // changes.
            return new Packet(packet.Destination, Address.Get((byte)address), packet.PacketId, packet.Type, packet.Subcommand, packet.Data);
        }

        public GnpPacket RemapAddress(GnpPacket packet)
        {
            if (packet.Source != GnpAddress.HsBtUsbAddr)
                return packet;
            // SequenceNumber is carried over with the other fields.
            return new GnpPacket(packet.Destination, address, packet.Type, packet.Command, packet.SubCommand, packet.Payload, packet.SequenceNumber);
        }
    }
}
