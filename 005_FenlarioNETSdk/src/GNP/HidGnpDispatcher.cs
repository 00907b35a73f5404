/*
 * Sends LanvaRen packets over HID output reports on usage page 0xFF00, usage 1, splitting each
 * packet into report-sized chunks. Non-event sends take a lock context for the transport id before
 * sending, and OnAfterSend disposes the state it is given, releasing that lock. Received packets
 * come from the listener handed to the base class.
 */
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.LanvaRen;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.GNP
{
    internal class HidGnpDispatcher : PacketDispatcherBase
    {
        private readonly string transportId;
        private readonly IHidChannel hidChannel;
        private readonly HidUsage report;
        private readonly IGnpLock gnpLock;

        public HidGnpDispatcher(string transportId, IHidChannel hidChannel, HidUsage report, IGnpLock gnpLock)
            : this(transportId, hidChannel, report, gnpLock, new HidGnpListener(hidChannel))
        {
                        
        }

        public HidGnpDispatcher(string transportId, IHidChannel hidChannel, HidUsage report, IGnpLock gnpLock, IPacketListener listener)
            : base(listener)
        {
            // Any report other than usage page 0xFF00, usage 1 is rejected at construction.
            if(report.UsagePage != 0xFF00 || report.Usage != 1)
            {
                throw new ArgumentException("Invalid HID report for GNP communication.", nameof(report));
            }

            this.transportId = transportId;
            this.hidChannel = hidChannel;
            this.report = report;
            this.gnpLock = gnpLock;
        }

        protected override Task DoSend(Packet packet)
        {
            var data = packet.GetBytes();
            var offset = 0;

            do
            {
                // Example: a 150-byte packet with ReportSize 64 goes out as chunks of 64, 64 and
                // 22 bytes; the last chunk is not padded here.
                var count = Math.Min(data.Length - offset, report.ReportSize);
                var chunk = new byte[count];
                Array.Copy(data, offset, chunk, 0, count);

                offset += count;

                // Writes each chunk in order; the do-while sends one empty chunk even for a
                // zero-length packet.
                hidChannel.Output(report.UsagePage, report.Usage, chunk);
            } while ((offset) < data.Length);

            // Output is called synchronously, so the task is already complete.
            return Task.CompletedTask;
        }

        protected override async Task<object?> OnBeforeSend(Packet packet)
        {
            // Don't lock for events (and allow sending before open)
            if(packet.Type == PacketType.Event)
            {
                // Null state means OnAfterSend's cast finds nothing to dispose.
                return null;
            }

            // The lock is keyed by transport id and held until OnAfterSend disposes it.
            return await gnpLock.CreateGnpLockContext(transportId);
        }

        protected override Task OnAfterSend(object? state)
        {
            // Unlock
            (state as IDisposable)?.Dispose();

            return Task.CompletedTask;
        }
    }
}
