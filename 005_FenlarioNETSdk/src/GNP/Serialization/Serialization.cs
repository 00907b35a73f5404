/*
 * Reads values out of GNP payloads. Each read first checks the length and throws
 * InvalidPayloadException for a short payload rather than failing with an index error.
 */
using System.Collections.Generic;
using System.Text;

namespace Fenlario.NET.Sdk.GNP.Serialization
{
    internal static class ListSerialization
    {
        public static void CheckLength(this IReadOnlyCollection<byte> data, int minLength)
        {
            if (data.Count < minLength)
                throw new InvalidPayloadException($"Expected at least {minLength} bytes, got {data.Count}.");
        }

        public static void CheckLength(this GnpPacket packet, int minLength) => packet.Payload.CheckLength(minLength);
    }

    internal static class UintSerialization
    {
        /// <summary>
        /// Little-endian.
        /// </summary>
        public static ushort ParseUint16(byte[] data)
        {
            data.CheckLength(2);
            // Low byte first: bytes 0x34, 0x12 give 0x1234, which is 4660. Any bytes after the
            // second are ignored.
            return (ushort)(data[0] | data[1] << 8);
        }

        /// <summary>
        /// Same value as the byte-array overload, widened to int.
        /// </summary>
        public static int ParseUint16(GnpPacket packet) => ParseUint16(packet.Payload);
    }

    internal static class StringSerialization
    {
        /// <summary>
        /// The first byte holds the length of the UTF-8 text that follows.
        /// </summary>
        public static string ParseLengthPrefixedString(GnpPacket packet)
        {
            packet.CheckLength(1);
            // The length is one byte, so the text is at most 255 bytes, and a zero length gives an
            // empty string. Example: payload 3, 'a', 'b', 'c' passes the second check with 4 bytes
            // and yields "abc". Bytes after the text are ignored.
            var length = packet.Payload[0];
            packet.CheckLength(1 + length);
            return Encoding.UTF8.GetString(packet.Payload, 1, length);
        }
    }
}
