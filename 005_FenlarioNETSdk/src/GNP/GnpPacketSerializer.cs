/*
 * Turns a GnpPacket into wire bytes, a six-byte header followed by the payload, which is the
 * layout GnpPacketParser.Deserialize reads back.
 */
using System.Collections.Generic;
using Fenlario.NET.Sdk.GNP.Types;

namespace Fenlario.NET.Sdk.GNP
{
    using GnpPacketData = IReadOnlyCollection<byte>;

    internal static class GnpPacketSerializer
    {
        /// <summary>
        /// The type goes in the bits above the six length bits, and the length counts header plus
        /// payload, e.g. a 3-byte payload gives (type &lt;&lt; 6) + 9; the total must stay within
        /// 63 to fit the length bits.
        /// </summary>
        private static int AttrFromTypeAndPayloadLength(PacketType type, int length) => ((int) type << GnpPacketParser.LengthBits) + (length + GnpPacketParser.LengthBytes);

        public static byte[] Serialize(GnpPacket packet)
        {
            byte[] header =
            {
                (byte) packet.Destination, // Destination
                (byte) packet.Source, // Source
                (byte) packet.SequenceNumber, // Sequence number
                (byte) AttrFromTypeAndPayloadLength(packet.Type, packet.Payload.Length), // Attribute (including length!)
                packet.Command, // Command
                packet.SubCommand // SubCommand
            };

            var bytes = new List<byte>(header.Length + packet.Payload.Length);
            bytes.AddRange(header);
            bytes.AddRange(packet.Payload);

            return bytes.ToArray();
        }
    }
}
