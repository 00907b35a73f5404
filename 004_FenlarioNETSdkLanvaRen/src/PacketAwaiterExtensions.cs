/*
 * Predicate helpers that narrow packet waits to replies, and to the reply that belongs to a
 * specific sent packet.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.LanvaRen
{
    public static class PacketAwaiterExtensions
    {
        public static Task<Packet> WaitForReply(this IPacketAwaiter awaiter, Predicate<Packet> predicate, CancellationToken cancellationToken)
        {
            return awaiter.WaitFor(
                           packet => packet.Type == PacketType.Reply && predicate(packet), cancellationToken);
        }

        public static Task<Packet> WaitForReplyTo(this IPacketAwaiter awaiter, Packet packet, CancellationToken cancellationToken)
        {
            // A read is answered by a reply with the same subcommand, and any other packet type by
            // an ACK. In both cases a NACK with the same packet id also matches, so the caller can
            // surface the refusal.
            Func<Packet, bool> isMatchingReply = packet.Type == PacketType.Read 
                ? (Packet reply) => packet.Subcommand.Equals(reply.Subcommand)
                : (Packet reply) => reply.Command == Command.Ack;

            return awaiter.WaitForReply(reply =>
                packet.PacketId.Equals(reply.PacketId) &&
                (isMatchingReply(reply) || reply.Command == Command.Nack), cancellationToken);
        }
    }
}
