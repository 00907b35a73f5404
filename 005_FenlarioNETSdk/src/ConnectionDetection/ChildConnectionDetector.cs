/*
 * Turns attach packets arriving on a parent connection's GNP channel into announced child
 * connections. The constructor filters the parent's packet stream to attach events. For each one
 * it asynchronously creates a child connection and its connection event, and attempts that yield
 * null are dropped. A concurrent dictionary keyed by connection id holds the children currently
 * attached, so a repeated attach for a live child is ignored until that child's disconnect removes
 * it.
 */
using System;
using System.Collections.Concurrent;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.LanvaRen;
using Fenlario.NET.Sdk.ToolsAndHelpers;

namespace Fenlario.NET.Sdk.ConnectionDetection;

internal class ChildConnectionDetector : IChildConnectionDetector
{
    private readonly IConnectionEvent parentEvent;
    private readonly IConnectionEventFactory connectionEventFactory;
    private readonly IConnectionFactory connectionFactory;
    private readonly IObservable<Packet> parentGnpEvents;
    private readonly ConcurrentDictionary<IConnectionId, IConnectionInternal> existingConnections = new();

    public IObservable<IConnectionEvent> ConnectionEvents { get; }

    public ChildConnectionDetector(IConnectionEvent parentEvent, IConnectionEventFactory connectionEventFactory, IConnectionFactory connectionFactory)
    {
        this.parentEvent = parentEvent;
        this.connectionEventFactory = connectionEventFactory;
        this.connectionFactory = connectionFactory;

        // TakeUntil completes the packet stream when the parent disconnects, so no child is
        // created after that.
        parentGnpEvents = parentEvent.Connection.GetChannel<IGnpCommunicationChannel>().Events.TakeUntil(parentEvent.Connection.OnDisconnect).Share();

        // SelectMany awaits each attach packet's task independently, so several attachments can be
        // in progress at once; WhereNotNull removes the null results of ignored, duplicate or
        // failed discoveries.
        ConnectionEvents = parentGnpEvents
            .Where(p => p.Subcommand == DeviceSubcommand.AttachEvent)
            .SelectMany(TryCreateConnectionEvent!)
            .WhereNotNull()
            .Share();
    }

    private async Task<IConnectionEvent?> TryCreateConnectionEvent(Packet packet)
    {
        // As read here, byte 0 of the attach payload is the device type and byte 1 is the child's
        // address.
        var address = Address.Get(packet.Data[1]);
        var deviceType = (DeviceType)packet.Data[0];
        // Attaches reporting the mobile address never become connections.
        if (address == Address.Mobile) return null;

        var childConnection = await connectionFactory.CreateChildConnection(parentEvent.Connection, address);

        // TryAdd fails when a child with the same id is already tracked, so a second attach for a
        // live child produces no event.
        if (!existingConnections.TryAdd(childConnection.Id, childConnection))
        {
            return null;
        }

        // Removing the entry on disconnect lets the same child be announced again when it
        // re-attaches.
        childConnection.OnDisconnect.Subscribe(detach =>
        {
            existingConnections.TryRemove(childConnection.Id, out var _);
        });

        var connectionEvent = await connectionEventFactory.CreateFrom(childConnection, address, deviceType, parentEvent.Vid);

        return connectionEvent;
    }
}
