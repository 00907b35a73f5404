/*
 * Represents a header with no subcommand byte, such as an ACK; it has id -1, an empty name and is
 * allowed for all packet types.
 */
namespace Fenlario.NET.Sdk.LanvaRen
{
    public class EmptySubcommand : Subcommand
    {
        internal EmptySubcommand(Command command) : base(command, -1, string.Empty, PacketTypes.All)
        {
        }
    }
}
