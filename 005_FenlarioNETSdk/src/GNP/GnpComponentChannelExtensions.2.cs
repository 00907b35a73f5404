using System.Threading.Tasks;
using Fenlario.NET.Sdk.LanvaRen;
using Fenlario.NET.Sdk.Utilities;

namespace Fenlario.NET.Sdk.GNP
{
    /// <summary>
    /// Extension methods for the <see cref="IGnpComponentChannel"/> interface.
    /// </summary>
    public static class GnpComponentChannelExtensions
    {
        /// <summary>
        /// Gets the specified value.
        /// </summary>
        /// <param name="channel">The channel.</param>
        /// <param name="subcommand">The subcommand.</param>
        /// <returns></returns>
        public static Task<PacketData> Read(this IGnpComponentChannel channel, Subcommand subcommand)
        {
            // Uses the component channel's DefaultTimeout and an empty payload, so the request
            // goes with no data.
            return channel.Read(subcommand, PacketData.Empty, channel.DefaultTimeout);
        }

        /// <summary>
        /// Writes the specified value to the given component.
        /// </summary>
        /// <param name="channel">The channel.</param>
        /// <param name="subcommand">The subcommand.</param>
        public static Task Write(this IGnpComponentChannel channel, Subcommand subcommand)
        {
            // Waits for the reply within DefaultTimeout even though no payload is sent.
            return channel.Write(subcommand, PacketData.Empty, channel.DefaultTimeout);
        }

        /// <summary>
        /// Sends the specified event to the given component.
        /// </summary>
        /// <param name="channel">The channel.</param>
        /// <param name="subcommand">The subcommand.</param>
        public static void SendEvent(this IGnpComponentChannel channel, Subcommand subcommand)
        {
            // Sends with an empty payload and waits for no reply.
            channel.SendEvent(subcommand, PacketData.Empty);
        }
    }
}
