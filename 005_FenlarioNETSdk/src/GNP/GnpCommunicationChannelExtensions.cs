/*
 * Convenience overloads for IGnpCommunicationChannel that fill in an empty payload
 * (PacketData.Empty) or the channel's own DefaultTimeout and forward to the full Read, Write and
 * SendEvent members. WithRetry wraps a channel in a GnpRetryChannel. The wrapper is returned as an
 * IGnpCommunicationChannel, so these overloads work on wrapped and plain channels alike.
 * DefaultTimeout is read from whichever channel the call is made on.
 */
using System;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.LanvaRen;
using Fenlario.NET.Sdk.Utilities;

namespace Fenlario.NET.Sdk.GNP
{
    public static class GnpCommunicationChannelExtensions
    {
        /// <summary>
        /// Same as the overload below with NoReplyRetryStrategy.Default as the strategy.
        /// </summary>
        public static IGnpCommunicationChannel WithRetry(this IGnpCommunicationChannel channel)
        {
            return channel.WithRetry(NoReplyRetryStrategy.Default);
        }

        /// <summary>
        /// Each call creates a new GnpRetryChannel around the given channel, so calling it on an
        /// already wrapped channel nests a second wrapper.
        /// </summary>
        public static IGnpCommunicationChannel WithRetry(this IGnpCommunicationChannel channel, IRetryStrategy retryStrategy)
        {
            return new GnpRetryChannel(channel, retryStrategy);
        }

        // Sends a read request using the default timeout
        public static Task<PacketData> Read(this IGnpCommunicationChannel channel,
            Address destination,
            Subcommand subcommand) =>
            channel.Read(destination, subcommand, PacketData.Empty, channel.DefaultTimeout);

        // Sends a read request using the default timeout
        public static Task<PacketData> Read(this IGnpCommunicationChannel channel,
            Address destination,
            Subcommand subcommand,
            PacketData data) =>
            channel.Read(destination, subcommand, data, channel.DefaultTimeout);

        /// <summary>
        /// Reads with no payload but a caller-chosen timeout, the counterpart of the
        /// default-timeout overload above.
        /// </summary>
        public static Task<PacketData> Read(this IGnpCommunicationChannel channel,
            Address destination,
            Subcommand subcommand,
            TimeSpan timeout) =>
            channel.Read(destination, subcommand, PacketData.Empty, timeout);

        // Sends a write request using the default timeout
        public static Task Write(this IGnpCommunicationChannel channel,
            Address destination,
            Subcommand subcommand) =>
            channel.Write(destination, subcommand, PacketData.Empty, channel.DefaultTimeout);

        // Sends a write request using the default timeout
        public static Task Write(this IGnpCommunicationChannel channel,
            Address destination,
            Subcommand subcommand,
            PacketData packetData) =>
            channel.Write(destination, subcommand, packetData, channel.DefaultTimeout);

        /// <summary>
        /// Sends an event with an empty payload; there is no timeout overload because SendEvent
        /// takes no timeout.
        /// </summary>
        public static void SendEvent(this IGnpCommunicationChannel channel,
            Address destination,
            Subcommand subcommand) =>
            channel.SendEvent(destination, subcommand, PacketData.Empty);
    }
}
