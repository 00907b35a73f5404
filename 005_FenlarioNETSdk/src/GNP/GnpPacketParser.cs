using System.Collections.Generic;
using System.Linq;
using Fenlario.NET.Sdk.GNP.Types;

namespace Fenlario.NET.Sdk.GNP
{
    using GnpPacketData = IReadOnlyCollection<byte>;

    // Parses streams of raw data and unpacks GNP packages.
    internal static class GnpPacketParser
    {
        // We're only parsing bytes according to the protocol layer, we're not verifying
        // that the actual packet length conforms with the content below.
        public const int LengthBytes = 6; // Number of protocol bytes. See GnpPacketSerializer.Serialize
        /// <summary>
        /// The attribute byte holds the type in its top two bits and the total length, header
        /// included, in its low six bits. E.g. 0x4A gives type 1 and length 10, so the payload is 4
        /// bytes.
        /// </summary>
        public const int LengthBits = 6;
        private static readonly byte lengthMask = (1 << LengthBits) - 1;

        public static PacketType TypeFromAttr(int attr) => (PacketType) (attr >> LengthBits);

        public static int PacketLengthFromAttr(int attr) => attr & lengthMask;

        /// <summary>
        /// Bytes 0 to 4 are always read, and bytes up to the length field must be present, or the
        /// List indexer or GetRange throws. Bytes beyond that length are ignored.
        /// </summary>
        public static GnpPacket Deserialize(List<byte> bytes)
        {
            var dest = (GnpAddress) bytes[0];
            var src = (GnpAddress) bytes[1];
            var seqNo = bytes[2];
            var type = TypeFromAttr(bytes[3]);
            var cmd = bytes[4];
            var packetLength = PacketLengthFromAttr(bytes[3]);

            // With a length of 5 or less there is no subcommand byte, and 0 is used.
            var subCmd = packetLength > 5 ? bytes[5] : (byte) 0;
            // A length of 6 or less gives an empty payload.
            var payload = 6 <= packetLength ? bytes.GetRange(6, packetLength - 6).ToArray() : new byte[] {};
            return new GnpPacket(
                dest,
                src,
                type,
                cmd,
                subCmd,
                payload,
                seqNo
            );
        }
    }
}
