using System;
using System.Threading;
using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.LanvaRen
{
    /// <summary>
    /// Waits for the first received packet that matches a predicate.
    /// </summary>
    public interface IPacketAwaiter
    {
        Task<Packet> WaitFor(Func<Packet, bool> predicate, CancellationToken cancellationToken);
    }
}
