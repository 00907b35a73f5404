using System;

namespace Fenlario.NET.Sdk.LanvaRen
{
    /// <summary>
    /// A source of packets received from a device.
    /// </summary>
    public interface IPacketListener
    {
        IObservable<Packet> ReceivedPackets { get; }
    }
}
