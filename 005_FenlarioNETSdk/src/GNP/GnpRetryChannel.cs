/*
 * Wraps another channel so that failed Read and Write calls are retried by a retry strategy, while
 * events, timeout and description pass through unchanged.
 */
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.LanvaRen;
using Fenlario.NET.Sdk.Utilities;
using System;
using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.GNP
{
    internal class GnpRetryChannel : IGnpCommunicationChannel
    {
        private readonly IGnpCommunicationChannel innerChannel;
        private readonly IRetryStrategy retryStrategy;

        
        /// <summary>
        /// Uses the shared default strategy: up to 3 retries with quadratic back-off from 500 ms.
        /// </summary>
        public GnpRetryChannel(IGnpCommunicationChannel innerChannel) : this(innerChannel, NoReplyRetryStrategy.Default)
        {
            
        }

        public GnpRetryChannel(IGnpCommunicationChannel innerChannel, IRetryStrategy retryStrategy) 
        {
            this.innerChannel = innerChannel;
            this.retryStrategy = retryStrategy;
        }

        public TimeSpan DefaultTimeout => innerChannel.DefaultTimeout;

        public IObservable<Packet> Events => innerChannel.Events;

        public string? Description => innerChannel.Description;

        /// <summary>
        /// The lambda starts a new inner call on each attempt with the same timeout, so the total
        /// wait can be several timeouts plus back-off delays.
        /// </summary>
        public Task<PacketData> Read(Address destination, Subcommand subcommand, PacketData packetData, TimeSpan timeout)
            => retryStrategy.Retry(() => innerChannel.Read(destination, subcommand, packetData, timeout));

        /// <summary>
        /// Events are sent once with no retry, and any exception reaches the caller directly.
        /// </summary>
        public void SendEvent(Address destination, Subcommand subcommand, PacketData packetData) 
            => innerChannel.SendEvent(destination, subcommand, packetData);

        public Task Write(Address destination, Subcommand subcommand, PacketData packetData, TimeSpan timeout)
            => retryStrategy.Retry(() => innerChannel.Write(destination, subcommand, packetData, timeout));

    }
}
