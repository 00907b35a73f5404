/*
 * Rebuilds a GnpPacket from received bytes laid out as destination, source, sequence number,
 * attribute byte, command, subcommand and payload. The attribute byte holds the packet type above
 * bit six and the total length, header included, in its low six bits.
 */
using System.Collections.Generic;
using System;
using System.Linq;

namespace Fenlario.NET.Sdk.GNP
{
    internal static class GnpPacketParser
    {
        /// <summary>
        /// Header size; the length in the attribute byte counts these bytes as well.
        /// </summary>
        public const int LengthBytes = 6;
        public const int LengthBits = 6;

        private static readonly Byte lengthMask = 0B00_111111;

        public static Types.PacketType TypeFromAttr(int attr) => (Types.PacketType)(attr >> LengthBits);
        public static int PacketLengthFromAttr(int attr) => attr & lengthMask;

        /// <summary>
        /// Construct a Packet object from an array of bytes.
        /// </summary>
        /// <param name="bytes">A list of bytes to deserialize from</param>
        /// <returns>A Packet representing the data.</returns>
        public static GnpPacket Deserialize(List<byte> bytes)
        {
            Types.GnpAddress dest = (Types.GnpAddress)bytes[0];
            Types.GnpAddress src = (Types.GnpAddress)bytes[1];
            int sequenceNumber = bytes[2];
            var type = TypeFromAttr(bytes[3]);
            byte cmd = bytes[4];
            var length = PacketLengthFromAttr(bytes[3]);
            // Lengths of 5 or less mean there is no subcommand byte, so 0 is used.
            byte subcmd = length > GnpPacketParser.LengthBytes - 1 ? bytes[5] : (byte)0;
            // Example: attribute 0x48 gives length 8, so the payload is bytes 6 and 7; length 6
            // gives an empty range. The list must hold at least length bytes or GetRange throws.
            byte[] payload = GnpPacketParser.LengthBytes <= length ? bytes.GetRange(GnpPacketParser.LengthBytes, length - GnpPacketParser.LengthBytes).ToArray() : Array.Empty<byte>();
            return new GnpPacket(dest, src, type, cmd, subcmd, payload, sequenceNumber);
        }
    }
}
