/*
 * Turns a GnpPacket into the same byte layout GnpPacketParser reads, with the attribute byte
 * packed from the type and total length.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fenlario.NET.Sdk.GNP
{
    internal static class GnpPacketSerializer
    {
        /// <summary>
        /// Example: type value 1 with a 2-byte payload gives 64 + 2 + 6 = 72 (0x48). Addition, not
        /// OR, joins the fields.
        /// </summary>
        private static int AttrFromTypeAndPayloadLength(Types.PacketType type, int length)
            => ((int)type << GnpPacketParser.LengthBits) + length + GnpPacketParser.LengthBytes;

        public static byte[] Serialize(GnpPacket packet)
        {
            var header = new byte[] {
                    (byte)packet.Destination,
                    (byte)packet.Source,
                    (byte)packet.SequenceNumber,
                    (byte)AttrFromTypeAndPayloadLength(packet.Type, packet.Payload.Length),
                    packet.Command,
                    packet.SubCommand};

            var totalData = new List<byte>(header.Length + packet.Payload.Length);
            totalData.AddRange(header);
            totalData.AddRange(packet.Payload);
            return totalData.ToArray();
        }
    }
}
