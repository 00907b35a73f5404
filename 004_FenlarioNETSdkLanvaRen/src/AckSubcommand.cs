/*
 * Subcommand subtype for Command.Ack; its private constructor lets only this class create
 * instances.
 */
namespace Fenlario.NET.Sdk.LanvaRen
{
    public class AckSubcommand : Subcommand
    {
        private AckSubcommand(Command command, int id, string name, PacketType[] supportedAttributes) : base(command, id, name, supportedAttributes)
        {
        }
    }
}
