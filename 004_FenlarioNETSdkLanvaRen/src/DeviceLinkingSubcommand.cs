namespace Fenlario.NET.Sdk.LanvaRen
{
    /// <summary>
    /// Declares no instances yet; its ids read as UnknownSubcommand.
    /// </summary>
    public class DeviceLinkingSubcommand : Subcommand
    {
        private DeviceLinkingSubcommand(Command command, int id, string name, PacketType[] supportedAttributes) : base(command, id, name, supportedAttributes)
        {
        }
    }
}
