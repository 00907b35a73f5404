/*
 * Recognises detach event packets as those with the Events command and subcommand 2.
 */
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.GNP.Types;

namespace Fenlario.NET.Sdk.ConnectionDetection
{
    internal static class GnpPacketExtensions
    {
        public static bool IsDetachEvent(this GnpPacket packet)
        {
            return packet.Command == (byte)GnpCommand.Events && packet.SubCommand == 2;
        }
    }
}
