/*
 * Mutable data holder describing one detected device and its connection. The derived properties
 * read through Connection, so it must be set before they are used.
 */
using System.Collections.Generic;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.GNP.Types;

namespace Fenlario.NET.Sdk.ConnectionDetection;

internal class ConnectionEvent : IConnectionEvent
{
    public IReadOnlyList<string> SerialNumbers { get; set; } = null!;
    public int Vid { get; set; }
    public int Pid { get; set; }
    public string Name { get; set; } = null!;
    public GnpAddress? GnpAddress { get; set; }
    public DeviceType DeviceType { get; set; }
    public string TransportId => Connection.Id.TransportId!;
    public IConnectionInternal Connection { get; set; } = null!;
    public IConnectionId ConnectionId => Connection.Id;
    /// <summary>
    /// A connection with no parent is a root. A child counts as dongle-connected only if its
    /// parent's device type is Dongle, and this is false when the parent or its device is null.
    /// </summary>
    public bool IsRootConnection => Connection.ParentConnection == null;
    public bool IsConnectedThroughDongle => Connection.ParentConnection?.Device?.Type == DeviceType.Dongle;

    public bool SupportsGnp()
    {
        return Connection.SupportsGnp();
    }
}
