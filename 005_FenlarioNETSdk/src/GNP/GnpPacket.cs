/*
 * In-memory form of a GNP packet with one-byte addresses, type, command, subcommand, payload and
 * sequence number, plus value equality and a hex-formatted ToString for logs. It is the form
 * GnpPacketSerializer.Serialize writes and GnpPacketParser.Deserialize produces. Map converts a
 * LanvaRen Packet into it by casting each id down to a byte and translating the packet type enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenlario.NET.Sdk.Core;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.LanvaRen;

namespace Fenlario.NET.Sdk.GNP
{
    using GnpPacketData = IReadOnlyCollection<byte>;
    using PacketType = Fenlario.NET.Sdk.GNP.Types.PacketType;

    internal class GnpPacket : IEquatable<GnpPacket>
    {
        public GnpAddress Destination { get; }
        public GnpAddress Source { get; }
        public PacketType Type;
        public byte Command { get; }
        public byte SubCommand { get; }
        /// <summary>
        /// The array is stored as passed, and Equals compares its contents element by element.
        /// </summary>
        public byte[] Payload { get; }
        /// <summary>
        /// Held as an int, but GnpPacketSerializer writes only its low byte, so a value of 257 goes
        /// on the wire as 1.
        /// </summary>
        public int SequenceNumber { get; }

        public GnpPacket(GnpAddress destination, GnpAddress source, PacketType type, byte command,
            byte subCommand, byte[] payload, int sequenceNumber = 0)
        {
            Destination = destination;
            Source = source;
            Type = type;
            Command = command;
            SubCommand = subCommand;
            Payload = payload;
            SequenceNumber = sequenceNumber;
        }

        /// <summary>
        /// SequenceNumber is padded to two digits and the command bytes to two hex digits, e.g.
        /// Cmd: 0x0A, with payload bytes listed space-separated.
        /// </summary>
        public override string ToString() =>
            $"Type: {Type}, Dest: {Destination}, Src: {Source}, SeqNo: {SequenceNumber:D2}, " +
            $"Cmd: 0x{Command:X2}, SubCmd: 0x{SubCommand:X2}, Payload: {string.Join(" ", Payload.Select(b => $"0x{b:X2}"))}";

        /// <summary>
        /// Compares every member including the payload contents, so two packets holding separate
        /// but identical payload arrays are equal.
        /// </summary>
        public bool Equals(GnpPacket? other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (other is null)
            {
                return false;
            }

            return
                Destination == other.Destination &&
                Source == other.Source &&
                Type == other.Type &&
                Command == other.Command &&
                SubCommand == other.SubCommand &&
                SequenceNumber == other.SequenceNumber &&
                Payload.SequenceEqual(other.Payload);
        }

        public override bool Equals(object obj) => obj is GnpPacket gp && Equals(gp);

        /// <summary>
        /// Each id is cast down to a byte, so only ids in the range 0 to 255 survive the mapping
        /// intact; the packet id becomes the sequence number.
        /// </summary>
        internal static GnpPacket Map(Packet packet)
        {
            return new GnpPacket(
                (GnpAddress) (byte) packet.Destination.Id,
                (GnpAddress) (byte) packet.Source.Id,
                Map(packet.Type),
                (byte) packet.Command.Id,
                (byte) packet.Subcommand.Id,
                packet.Data.GetBytes(),
                (int) packet.PacketId.Value);
        }

        /// <summary>
        /// Translates between the two same-named enums member by member; any other value throws
        /// UnexpectedException rather than being cast.
        /// </summary>
        private static Fenlario.NET.Sdk.GNP.Types.PacketType Map(Fenlario.NET.Sdk.LanvaRen.PacketType packetType)
        {
            switch (packetType)
            {
                case Fenlario.NET.Sdk.LanvaRen.PacketType.Event:
                    return Fenlario.NET.Sdk.GNP.Types.PacketType.Event;
                case Fenlario.NET.Sdk.LanvaRen.PacketType.Read:
                    return Fenlario.NET.Sdk.GNP.Types.PacketType.Read;
                case Fenlario.NET.Sdk.LanvaRen.PacketType.Write:
                    return Fenlario.NET.Sdk.GNP.Types.PacketType.Write;
                case Fenlario.NET.Sdk.LanvaRen.PacketType.Reply:
                    return Fenlario.NET.Sdk.GNP.Types.PacketType.Reply;
                default:
                    throw new UnexpectedException($"Unknown packet type: {packetType}");
            }
        }
    }
}
