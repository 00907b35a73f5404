using System;

namespace Fenlario.NET.Sdk.LanvaRen
{
    /// <summary>
    /// Turns incoming byte chunks into whole packets.
    /// </summary>
    public interface IPacketAssembler
    {
        IObservable<Packet> Packets { get; }
    }
}
