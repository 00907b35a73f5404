/*
 * Awaits the first received packet that passes a caller's filter. The constructor subscribes at
 * once, so a match arriving before Wait is called is still kept, and Take(1) ends the subscription
 * after that match. Dispose stops listening.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.LanvaRen
{
    sealed class PacketWaitHandle : IPacketWaitHandle
    {
        private readonly IDisposable listenerSubscription;
        private readonly TaskCompletionSource<Packet> responseTask;
        public PacketWaitHandle(IPacketListener packetListener, Func<Packet, bool> isMatchingPacket)
        {
            responseTask = new TaskCompletionSource<Packet>();
            listenerSubscription = packetListener
                                  .ReceivedPackets
                                  .Where(isMatchingPacket)
                                  .Take(1)
                                  .Subscribe(
                                             response =>
                                             {
                                                 // TrySetResult rather than SetResult, since
                                                 // cancellation may already have completed the task.
                                                 responseTask.TrySetResult(response);
                                             });
        }
        public Task<Packet> Wait(CancellationToken cancellationToken)
        {
            // Register runs the callback at once if the token is already cancelled; after a match,
            // TrySetCanceled does nothing.
            _ = cancellationToken.Register(() => { responseTask.TrySetCanceled(); });

            return responseTask.Task;
        }
        public void Dispose()
        {
            listenerSubscription.Dispose();
        }
    }
}
