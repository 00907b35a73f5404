using System;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.LanvaRen;
using Fenlario.NET.Sdk.Utilities;

namespace Fenlario.NET.Sdk.GNP
{
    /// <summary>
    /// Extension methods for the <see cref="IGnpCommunicationChannel"/> interface.
    /// </summary>
    public static class GnpCommunicationChannelExtensions
    {
        /// <summary>
        /// Returns a new instance of an communication channel wrapping the given <see cref="IGnpCommunicationChannel"/> and which will automatically retry on timeouts.
        /// </summary>
        /// <param name="channel">The channel.</param>
        /// <returns></returns>
        public static IGnpCommunicationChannel WithRetry(this IGnpCommunicationChannel channel)
        {
            // Uses NoReplyRetryStrategy.Default, so retries happen according to that strategy,
            // described as retrying on timeouts.
            return channel.WithRetry(NoReplyRetryStrategy.Default);
        }

        /// <summary>
        /// Returns a new instance of an communication channel wrapping the given <see cref="IGnpCommunicationChannel"/> and which will automatically retry when 
        /// an operation fails/times out, using the given retry strategy.
        /// </summary>
        /// <param name="channel">The channel.</param>
        /// <param name="retryStrategy">The retry strategy.</param>
        /// <returns></returns>
        public static IGnpCommunicationChannel WithRetry(this IGnpCommunicationChannel channel, IRetryStrategy retryStrategy)
        {
            return new GnpRetryChannel(channel, retryStrategy);
        }

        /// <summary>
        /// Reads.
        /// </summary>
        /// <param name="channel">The channel.</param>
        /// <param name="destination">The destination.</param>
        /// <param name="subcommand">The subcommand.</param>
        /// <returns></returns>
        public static Task<PacketData> Read(this IGnpCommunicationChannel channel,
            Address destination, Subcommand subcommand)
        {
            // These overloads fill in PacketData.Empty and the channel's DefaultTimeout for any
            // argument that is left out.
            return channel.Read(destination, subcommand, PacketData.Empty, channel.DefaultTimeout);
        }

        /// <summary>
        /// Reads.
        /// </summary>
        /// <param name="channel">The channel.</param>
        /// <param name="destination">The destination.</param>
        /// <param name="subcommand">The subcommand.</param>
        /// <param name="data">The packet data.</param>
        /// <returns></returns>
        public static Task<PacketData> Read(this IGnpCommunicationChannel channel,
            Address destination, Subcommand subcommand, PacketData data)
        {
            return channel.Read(destination, subcommand, data, channel.DefaultTimeout);
        }

        /// <summary>
        /// Reads.
        /// </summary>
        /// <param name="channel">The channel.</param>
        /// <param name="destination">The destination.</param>
        /// <param name="subcommand">The subcommand.</param>
        /// <param name="timeout">The operation timeout.</param>
        /// <returns></returns>
        public static Task<PacketData> Read(this IGnpCommunicationChannel channel,
            Address destination, Subcommand subcommand, TimeSpan timeout)
        {
            // An explicit timeout is passed through unchanged; only the payload defaults to empty.
            return channel.Read(destination, subcommand, PacketData.Empty, timeout);
        }

        /// <summary>
        /// Writes the specified value.
        /// </summary>
        /// <param name="channel">The channel.</param>
        /// <param name="destination">The destination.</param>
        /// <param name="subcommand">The subcommand.</param>
        public static Task Write(this IGnpCommunicationChannel channel, Address destination, Subcommand subcommand)
        {
            // A write with no payload still waits for the device's reply, using the default
            // timeout.
            return channel.Write(destination, subcommand, PacketData.Empty, channel.DefaultTimeout);
        }

        /// <summary>
        /// Sends a GNP event packet to the specified destination.
        /// </summary>
        /// <param name="channel">The channel.</param>
        /// <param name="destination">The destination.</param>
        /// <param name="subcommand">The subcommand.</param>
        public static void SendEvent(this IGnpCommunicationChannel channel, Address destination, Subcommand subcommand)
        {
            // Fire-and-forget: there is no reply and no timeout.
            channel.SendEvent(destination, subcommand, PacketData.Empty);
        }
    }
}
