namespace Fenlario.NET.Sdk.LanvaRen
{
    /// <summary>
    /// A subcommand id that is not listed for its command; it accepts every packet type.
    /// </summary>
    public class UnknownSubcommand : Subcommand
    {
        internal UnknownSubcommand(Command command, int id) : base(command, id, "UNKNOWN", PacketTypes.All)
        {
        }
    }
}
