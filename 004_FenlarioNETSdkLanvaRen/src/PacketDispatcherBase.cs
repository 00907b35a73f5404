/*
 * Sends packets through a transport supplied by subclasses and can wait for the device's reply.
 * Every send first gets a packet id from the dispatcher's own sequence. It then passes through the
 * OnBeforeSend and OnAfterSend hooks, and the state object returned by the first is handed to the
 * second. SendAndWaitForReply pairs the send with a PacketAwaiter wait bounded by a timeout and
 * turns NACKs and timeouts into exceptions.
 */
using System.Threading;
using System.Threading.Tasks;
using System;
using System.Collections.Concurrent;
using Fenlario.NET.Sdk.LanvaRen.Utilities;

namespace Fenlario.NET.Sdk.LanvaRen
{
    public abstract class PacketDispatcherBase : IPacketDispatcher
    {
        private readonly IPacketAwaiter awaiter;
        /// <summary>
        /// Each dispatcher has its own sequence, so packets sent through different dispatchers draw
        /// ids independently.
        /// </summary>
        private readonly PacketIdSequence packetIdSequence = PacketIdSequence.New();
        
        public TimeSpan ReplyTimeout { get; set; } = TimeSpan.FromSeconds(2.5);
        
        protected abstract Task DoSend(Packet packet);

        protected PacketDispatcherBase(IPacketListener listener)
            : this(new PacketAwaiter(listener))
        {
        }

        protected PacketDispatcherBase(IPacketAwaiter awaiter)
        {
            this.awaiter = awaiter;
        }

        public async Task Send(Packet packet)
        {
            PrepareSend(packet);

            var state = await OnBeforeSend(packet);
            try
            {
                await DoSend(packet);
            }
            finally
            {
                // Runs even when DoSend throws, and receives whatever OnBeforeSend returned.
                await OnAfterSend(state);
            }
        }

        public Task<Packet> SendAndWaitForReply(Packet packet, CancellationToken token) 
            => SendAndWaitForReply(packet, ReplyTimeout, token);

        public async Task<Packet> SendAndWaitForReply(Packet packet, TimeSpan timeout, CancellationToken token)
        {
            PrepareSend(packet);

            var state = await OnBeforeSend(packet);

            // A zero timeout means ReplyTimeout, which is 2.5 seconds unless changed; the timer
            // starts only after OnBeforeSend has finished.
            if (timeout == TimeSpan.Zero)
                timeout = ReplyTimeout;

            using (var timeoutToken = new CancellationTokenSource(timeout))
            {
                using (var replyCancellation = CancellationTokenSource.CreateLinkedTokenSource(token, timeoutToken.Token))
                {
                    // The wait is set up before DoSend, so its handle exists before the packet
                    // leaves; either the caller's token or the timeout cancels it.
                    var replyTask = awaiter.WaitForReplyTo(packet, replyCancellation.Token);
                    try
                    {
                        try
                        {
                            await DoSend(packet);
                            var reply = await replyTask;
                            var nack = reply.Subcommand as NackSubcommand;
                            if (!(nack is null))
                                throw new NackException(nack);
                            return reply;
                        }
                        catch (TaskCanceledException)
                        {
                            // Only the timeout source tells a timeout apart from caller
                            // cancellation; caller cancellation rethrows the original exception.
                            if (timeoutToken.IsCancellationRequested)
                            {
                                throw new ReplyTimeoutException(packet.Subcommand, timeout);
                            }
                            throw;
                        }
                    }
                    finally
                    {
                        // Runs only after the reply has arrived or the wait has failed, so
                        // anything held since OnBeforeSend stays held for the whole round trip.
                        await OnAfterSend(state);
                    }
                }
            }
        }

        protected virtual Task<object> OnBeforeSend(Packet packet)
        {
            return Task.FromResult<object>(null);
        }

        
        protected virtual Task OnAfterSend(object state) => Task.CompletedTask;

        private void PrepareSend(Packet packet)
        {
            if (packet is null)
                throw new ArgumentNullException(nameof(packet));
            
            packet.EnsureId(packetIdSequence);
        }
    }
}
