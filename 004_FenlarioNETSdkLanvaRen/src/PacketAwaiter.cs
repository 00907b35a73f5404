/*
 * Waits asynchronously for the first received packet matching a predicate, using a
 * PacketWaitHandle on the listener that is disposed once the wait ends, whether it completes,
 * fails or is cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.LanvaRen
{
    public class PacketAwaiter : IPacketAwaiter
    {
        private readonly IPacketListener packetListener;

        public PacketAwaiter(IPacketListener packetListener)
        {
            this.packetListener = packetListener;
        }

        public async Task<Packet> WaitFor(Func<Packet, bool> predicate, CancellationToken cancellationToken)
        {
            using (var waitHandle = new PacketWaitHandle(packetListener, predicate))
            {
                return await waitHandle.Wait(cancellationToken);
            }
        }
    }
}
