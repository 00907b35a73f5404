using System;
using System.Linq;

namespace Fenlario.NET.Sdk.GNP
{
    /// <summary>
    /// The fundamental type in GNP, and the type that will be passed around
    /// between the different protocol layers. This class has no knowledge of
    /// the layers above or below, so all information must be retained when
    /// converting between packet types.
    /// 
    /// The class is internal.
    /// </summary>
    internal class GnpPacket : IEquatable<GnpPacket>
    {
        /// <summary>
        /// Type is a public mutable field while every other member is get-only, so it can be
        /// changed after construction and alters Equals on a packet already in use.
        /// </summary>
        public Types.PacketType Type;

        public Types.GnpAddress Destination { get; }
        public Types.GnpAddress Source { get; }
        public byte Command { get; }
        public byte SubCommand { get; }
        public byte[] Payload { get; }
        public int SequenceNumber { get; }

        public GnpPacket(Types.GnpAddress destination, Types.GnpAddress source, Types.PacketType type, byte command, byte subCommand, byte[] payload, int sequenceNumber = 0)
        {
            Destination = destination;
            Source = source;
            Type = type;
            Command = command;
            SubCommand = subCommand;
            Payload = payload;
            SequenceNumber = sequenceNumber;
        }

        public override string ToString()
        {
            return $"Type: {Type}, Dest: {Destination}, Src: {Source}, SeqNo: {SequenceNumber:D2}, " +
            $"Cmd: 0x{Command:X2}, SubCmd: 0x{SubCommand:X2}, Payload: {string.Join(" ", Payload.Select(b => string.Format("0x{0:X2}", b)))}";
        }

        /// <summary>
        /// Equality compares every header field and the payload bytes in order; a null Payload on
        /// either side throws here.
        /// </summary>
        public bool Equals(GnpPacket? other)
        {
            if (ReferenceEquals(this, other)) return true;
            if (other is null) return false;
            return Destination == other.Destination &&
            Source == other.Source &&
            Type == other.Type &&
            Command == other.Command &&
            SubCommand == other.SubCommand &&
            SequenceNumber == other.SequenceNumber &&
            Payload.SequenceEqual(other.Payload);
        }

        /// <summary>
        /// GetHashCode is not overridden, so equal packets can land in different hash buckets.
        /// </summary>
        public override bool Equals(object? obj) => obj is GnpPacket other && Equals(other);

        #region Mapping

        /// <summary>
        /// Each LanvaRen id is narrowed to a byte, so ids above 255 keep only their low eight
        /// bits.
        /// </summary>
        internal static GnpPacket Map(LanvaRen.Packet packet)
        {
            return new GnpPacket((Types.GnpAddress)(byte)packet.Destination.Id,
            (Types.GnpAddress)(byte)packet.Source.Id,
            Map(packet.Type),
            (byte)packet.Command.Id,
            (byte)packet.Subcommand.Id,
            packet.Data.GetBytes(),
            packet.PacketId.Value);
        }

        /// <summary>
        /// Only the four known types map; anything else throws rather than passing an undefined
        /// enum value upward.
        /// </summary>
        private static Types.PacketType Map(LanvaRen.PacketType packetType)
        {
            return packetType switch
            {
                LanvaRen.PacketType.Event => Types.PacketType.Event,
                LanvaRen.PacketType.Read => Types.PacketType.Read,
                LanvaRen.PacketType.Reply => Types.PacketType.Reply,
                LanvaRen.PacketType.Write => Types.PacketType.Write,
                _ => throw new Core.UnexpectedException($"Unknown packet type: {packetType}"),
            };
        }
        #endregion
    }
}
