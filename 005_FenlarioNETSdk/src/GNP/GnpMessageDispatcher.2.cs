/*
 * Sends GNP packets for one transport id by wrapping their bytes in an ActionGnpOutput written to
 * the shared transport. Before each non-event send it awaits a lock context for that transport id.
 * After the send it disposes that context, so sends needing the lock on the same transport id go
 * through the gnpLock one at a time.
 */
using System;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;
using Fenlario.NET.Sdk.LanvaRen;

namespace Fenlario.NET.Sdk.GNP;

internal class GnpMessageDispatcher : PacketDispatcherBase
{
    private readonly String transportId;
    private readonly ITransport transport;
    private readonly IGnpLock  gnpLock;

    public GnpMessageDispatcher( String transportId, ITransport transport, IPacketListener packetListener,
                                 IGnpLock gnpLock ) : base( packetListener )
    {
        this.transportId = transportId;
        this.transport   = transport;
        this.gnpLock     = gnpLock;
    }
    
    protected override Task DoSend( Packet packet )
    {
        // The transport id in the action routes the bytes to the right device. The write is not
        // awaited, so the returned task completes at once.
        transport.WriteAction( new ActionGnpOutput { TransportId = transportId, CommandData = packet.GetBytes() } );

        return Task.CompletedTask;
    }

    protected override async Task<object?> OnBeforeSend( Packet packet )
    {
        // Events are sent without taking the transport lock, and OnAfterSend then receives
        // null and disposes nothing.
        if ( packet.Type == PacketType.Event )
        {
            return null; // no lock
        }

        // The context is keyed by transportId, so locking covers only this transport.
        return await gnpLock.CreateGnpLockContext( transportId );
    }

    /// <summary>
    /// Disposing the state releases the GNP lock context taken in OnBeforeSend. Any state that is
    /// not IDisposable, such as null, is ignored.
    /// </summary>
    protected override Task OnAfterSend( object? state )
    {
        ( state as IDisposable )?.Dispose();
    
        return Task.CompletedTask;
    }
}
