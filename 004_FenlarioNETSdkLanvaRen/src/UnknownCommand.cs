namespace Fenlario.NET.Sdk.LanvaRen
{
    /// <summary>
    /// A command id that is not listed in Command; it has no known subcommands.
    /// </summary>
    public class UnknownCommand : Command
    {
        internal UnknownCommand(int id) : base(id, "UNKNOWN", string.Empty, typeof(UnknownSubcommand))
        {
        }
    }
}
