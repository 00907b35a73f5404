using System.Threading.Tasks;
using Fenlario.NET.Sdk.LanvaRen;

namespace Fenlario.NET.Sdk.GNP
{
    /// <summary>
    /// Same shortcuts as the channel extensions, for IGnpComponentChannel, whose calls take no
    /// destination address.
    /// </summary>
    public static class GnpComponentChannelExtensions
    {
        // Sends a read request using the default timeout
        public static Task<PacketData> Read(this IGnpComponentChannel channel,
            Subcommand subcommand) =>
            channel.Read(subcommand, PacketData.Empty, channel.DefaultTimeout);

        // Sends a write request using the default timeout
        public static Task Write(this IGnpComponentChannel channel,
            Subcommand subcommand) =>
            channel.Write(subcommand, PacketData.Empty, channel.DefaultTimeout);

        /// <summary>
        /// Sends an event with an empty payload; no reply is awaited.
        /// </summary>
        public static void SendEvent(this IGnpComponentChannel channel,
            Subcommand subcommand) =>
            channel.SendEvent(subcommand, PacketData.Empty);
    }
}
