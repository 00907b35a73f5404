/*
 * Models and parses the header of a GNP packet: destination, source, packet id, a byte combining
 * type and length, the command and an optional subcommand. The header is five bytes when the
 * subcommand is empty and six otherwise, and the packet length is that size plus the payload
 * length. Read decodes a received buffer. The Create methods build reply, ACK and NACK headers
 * that swap source and destination and keep the packet id.
 */
using System;

namespace Fenlario.NET.Sdk.LanvaRen
{
    public class PacketHeader
    {
        public const byte DefaultHeaderSize = 6;
        private const byte AckHeaderSize = 5;

        public PacketHeader(Address destination, Address source, PacketId packetId, PacketType type, Subcommand subcommand, byte dataLength)
        {
            Destination = destination;
            Source = source;
            PacketId = packetId;
            Type = type;
            Subcommand = subcommand;
            DataLength = dataLength;

            // Size depends only on whether the subcommand is empty, not on the command.
            Size = (byte)(Subcommand.IsEmpty ? AckHeaderSize : DefaultHeaderSize);
            PacketLength = (byte)(Size + dataLength);
        }

        public PacketHeader(Address destination, Address source, PacketId packetId, PacketType type, Subcommand subcommand)
            : this(destination, source, packetId, type, subcommand, 0x00)
        {
        }

        public static PacketHeader Read(byte[] bytes)
        {
            if (bytes is null)
                throw new ArgumentNullException(nameof(bytes));

            if (bytes.Length < AckHeaderSize)
                throw new InvalidHeaderException(
                    "Invalid GNP packet header. A GNP packet header must consist of at least 5 bytes.");

            var destinationAddress = Address.Get(bytes[0]);
            var sourceAddress = Address.Get(bytes[1]);
            var packetId = new PacketId(bytes[2]);
            // The top two bits give the type and the low six bits the total length; for example
            // byte 0x4A gives length 10.
            var type = (PacketType)(bytes[3] & 0xC0);
            var declaredPacketLength = (bytes[3] & 0x3F); // Including header size
            var command = Command.Get(bytes[4]);
            // A subcommand byte is read only for non-ACK commands whose declared length exceeds
            // five; an ACK, or a packet of length five, gets an EmptySubcommand.
            var subcommand = command != Command.Ack && declaredPacketLength > AckHeaderSize
                ? command.GetSubcommand(bytes[5])
                : new EmptySubcommand(command);

            var headerSize = subcommand.IsEmpty ? AckHeaderSize : DefaultHeaderSize;

            // With declared length 10 and a subcommand, the header is 6 bytes and the data length
            // is 4; an ACK with length 5 has no data.
            var dataLength = declaredPacketLength - headerSize;

            return new PacketHeader(destinationAddress, sourceAddress, packetId, type, subcommand, (byte)dataLength);
        }

        public Address Destination { get; private set; }

        public Address Source { get; private set; }

        public PacketType Type { get; }

        public Subcommand Subcommand { get; }

        public byte PacketLength { get; }

        public byte Size { get; }

        public byte DataLength { get; }

        public bool EmptyPacket => DataLength == 0;

        public PacketId PacketId { get; }
        
        public Command Command => Subcommand.Command;

        internal PacketHeader CreateReply(PacketData data) => new PacketHeader(Source, Destination, PacketId, PacketType.Reply, Subcommand, data.Length);
        
        internal PacketHeader CreateAck() => new PacketHeader(Source, Destination, PacketId, PacketType.Reply, Subcommand.Ack);
        
        /// <summary>
        /// Built without a data length, so a NACK reply carries no payload.
        /// </summary>
        internal PacketHeader CreateNack(NackSubcommand nack) => new PacketHeader(Source, Destination, PacketId, PacketType.Reply, nack);

        public override string ToString()
        {
            return $"Cmd: 0x{Command.Id:X02}, Subcmd: 0x{Subcommand.Id:X02}, DstAddr: {Destination}, SrcAddr: {Source}, Type: {Type}";
        }
    }
}
