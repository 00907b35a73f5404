/*
 * Sends a packet and waits for its reply without a cancellation token, throwing
 * ArgumentNullException for a null dispatcher.
 */
using System;
using System.Threading.Tasks;
using System.Threading;

namespace Fenlario.NET.Sdk.LanvaRen
{
    public static class PacketDispatcherExtensions
    {
        public static Task<Packet> SendAndWaitForReply(this IPacketDispatcher dispatcher, Packet packet)
            => (dispatcher ?? throw new ArgumentNullException(nameof(dispatcher))).SendAndWaitForReply(packet, CancellationToken.None);
    }
}
