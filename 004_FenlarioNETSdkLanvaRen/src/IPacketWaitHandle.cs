using System;
using System.Threading;
using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.LanvaRen
{
    /// <summary>
    /// One pending wait for a packet; disposing it stops listening.
    /// </summary>
    internal interface IPacketWaitHandle : IDisposable
    {
        Task<Packet> Wait(CancellationToken cancellationToken);
    }
}
