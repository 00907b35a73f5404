/*
 * Represents one GNP packet as a header plus payload and converts between that object form and raw
 * bytes. Factories build read, write and event packets sent from the PC address, Read parses a
 * received buffer, and GetBytes writes the wire layout back out. Most properties forward to the
 * PacketHeader. The reply helpers build responses that keep the packet id, so a waiting sender can
 * match them.
 */
using System;
using System.Linq;

namespace Fenlario.NET.Sdk.LanvaRen
{
    public class Packet
    {
        public Packet(PacketHeader header, PacketData data)
        {
            Header = header;
            Data = data;
        }

        public Packet(PacketHeader header) : this(header, PacketData.Empty)
        {
        }

        public Packet(Address destination, Address source, PacketId packetId, PacketType type, Subcommand subcommand) : this(new PacketHeader(destination, source, packetId, type, subcommand), PacketData.Empty)
        {
        }
        
        /// <summary>
        /// The header's data length is taken from data.Length, so header and payload cannot
        /// disagree in size.
        /// </summary>
        public Packet(Address destination, Address source, PacketId packetId, PacketType type, Subcommand subcommand, PacketData data) : this(new PacketHeader(destination, source, packetId, type, subcommand, data.Length), data)
        {
        }

        public static Packet CreateReadPacket(Subcommand subcommand, Address destination)
        {
            return CreateReadPacket(subcommand, destination, PacketData.Empty);
        }
        
        public static Packet CreateReadPacket(Subcommand subcommand, Address destination, PacketData data)
        {
            const PacketType Type = PacketType.Read;
            // Read and write packets start with an unset id; the dispatcher assigns one through
            // EnsureId before sending.
            return new Packet(destination, Address.Pc, PacketId.Unset(), Type, subcommand, data);
        }

        public static Packet CreateWritePacket(Subcommand subcommand, Address destination)
        {
            return CreateWritePacket(subcommand, destination, PacketData.Empty);
        }
        
        public static Packet CreateWritePacket(Subcommand subcommand, Address destination, PacketData data)
        {
            const PacketType Type = PacketType.Write;
            return new Packet(destination, Address.Pc, PacketId.Unset(), Type, subcommand, data);
        }

        public static Packet CreateEventPacket(Subcommand subcommand, Address destination)
        {
            return CreateEventPacket(subcommand, destination, PacketData.Empty);
        }
        
        public static Packet CreateEventPacket(Subcommand subcommand, Address destination, PacketData data)
        {
            const PacketType Type = PacketType.Event;
            // Event packets use the fixed EventId, and EnsureId skips them, so they never draw
            // from the id sequence.
            return new Packet(destination, Address.Pc, PacketId.EventId, Type, subcommand, data);
        }

        public static Packet Read(byte[] bytes)
        {
            var header = PacketHeader.Read(bytes);
            if (header.EmptyPacket)
                return new Packet(header);

            // A buffer shorter than the declared length leaves the missing tail as zero bytes.
            // With a 6-byte header, DataLength 4 and an 8-byte buffer, only 2 bytes are copied and
            // data becomes {b6, b7, 0, 0}. Bytes beyond the declared length are ignored.
            var data = new byte[header.DataLength];
            var rest = bytes.Length - header.Size;
            var packetDataLength = Math.Min(header.DataLength, rest);
            if (packetDataLength > 0)
                Array.Copy(bytes, header.Size, data, 0, packetDataLength);

            return new Packet(header, new DataTypes.Raw(data));
        }

        public PacketHeader Header { get; }

        public int HeaderSize => Header.Size;

        public Address Destination => Header.Destination;

        public Address Source => Header.Source;

        public PacketType Type => Header.Type;

        public Subcommand Subcommand => Header.Subcommand;

        public byte Length => Header.PacketLength;

        public PacketId PacketId => Header.PacketId;

        public Command Command => Header.Command;

        public PacketData Data { get; }

        public byte[] GetBytes()
        {
            var bytes = new byte[Length];
            bytes[0] = Destination.ToByte();
            bytes[1] = Source.ToByte();
            bytes[2] = PacketId.Value;
            // PacketHeader.Read and PacketAssembler read this byte back with the masks 0xC0 and
            // 0x3F.
            bytes[3] = (byte)((byte)Type | Length); // 3rd byte: Type (bits 6-7), Packet Length (bits 0-5)
            bytes[4] = (byte)Command.Id;
            // ACK packets carry no subcommand byte, so their header ends after the command byte.
            if (Command != Command.Ack)
                bytes[5] = (byte)Subcommand.Id;

            if (Data.Length > 0)
                this.Data.CopyTo(bytes, HeaderSize);

            return bytes;
        }

        internal void EnsureId(PacketIdSequence packetIdSequence)
        {
            if (Type != PacketType.Event)
                PacketId.EnsureId(packetIdSequence);
        }

        /// <summary>
        /// The reply keeps the header's packet id and swaps source and destination, which is what
        /// WaitForReplyTo matches on.
        /// </summary>
        public Packet CreateReply(PacketData data) => new Packet(Header.CreateReply(data), data);
        
        public Packet Ack() => new Packet(Header.CreateAck());

        /// <summary>
        /// The NACK reason becomes the reply's subcommand, which PacketDispatcherBase detects by
        /// its NackSubcommand type.
        /// </summary>
        public Packet Nack(NackSubcommand nack) => new Packet(Header.CreateNack(nack));

        public override string ToString()
        {
            return $"Cmd: 0x{Command.Id:X02}, Subcmd: 0x{Subcommand.Id:X02}, DstAddr: {Destination}, SrcAddr: {Source}, Type: {Type}";
        }
    }
}
