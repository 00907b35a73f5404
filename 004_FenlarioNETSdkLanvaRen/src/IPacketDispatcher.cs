using System;
using System.Threading;
using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.LanvaRen
{
    /// <summary>
    /// Sends packets to a device, optionally waiting for the matching reply.
    /// </summary>
    public interface IPacketDispatcher
    {
        TimeSpan ReplyTimeout { get; set; }

        Task Send(Packet packet);

        Task<Packet> SendAndWaitForReply(Packet packet, CancellationToken token);

        Task<Packet> SendAndWaitForReply(Packet packet, TimeSpan timeout, CancellationToken token);
    }
}
