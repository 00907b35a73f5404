using System;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;
using Fenlario.NET.Sdk.LanvaRen;

namespace Fenlario.NET.Sdk.GNP
{
    // Dispatches outgoing GNP packages (not events)
    // and routes responses based the packet id
    internal class GnpMessageDispatcher : PacketDispatcherBase
    {
        private readonly string transportId;
        private readonly ITransport transport;
        private readonly IGnpLock gnpLock;

        public GnpMessageDispatcher(string transportId,
            ITransport transport,
            IPacketListener packetListener,
            IGnpLock gnpLock) : base(packetListener)
        {
            this.transportId = transportId;
            this.transport = transport;
            this.gnpLock = gnpLock;
        }

        /// <summary>
        /// Completes as soon as the action is handed to the transport; delivery is not awaited.
        /// </summary>
        protected override Task DoSend(Packet packet)
        {
            transport.WriteAction(new ActionGnpOutput { TransportId = transportId, CommandData = packet.GetBytes() });
            return Task.CompletedTask;
        }

        /// <summary>
        /// The value returned here is the state that OnAfterSend receives. Events get null, so
        /// nothing is locked or released for them.
        /// </summary>
        protected override async Task<object?> OnBeforeSend(Packet packet)
        {
            if (packet.Type == PacketType.Event)
            {
                // Don't lock before sending events
                return null;
            }

            // Lock the transport and return the gnp-lock as the state parameter.
            // See also the OnAfterSend method below.
            return await gnpLock.CreateGnpLockContext(transportId);
        }

        /// <summary>
        /// For events the state is null, and the as-cast makes this a no-op.
        /// </summary>
        protected override Task OnAfterSend(object? state)
        {
            // Release the lock by disposing the IDisposable instance that was
            // returned from OnBeforeSend
            (state as IDisposable)?.Dispose();
            return Task.CompletedTask;
        }
    }
}
