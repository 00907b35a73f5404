/*
 * Declares Command.Echo's only subcommand, Test (id 0x00, name "test"), whose array holds Write,
 * Read, Reply and Event, matching PacketTypes.All.
 */
namespace Fenlario.NET.Sdk.LanvaRen
{
    public class EchoSubcommand : Subcommand
    {
        private EchoSubcommand(Command command, int id, string name, PacketType[] supportedAttributes) : base(command, id, name, supportedAttributes)
        {
        }

        public static readonly EchoSubcommand Test = new EchoSubcommand(Command.Echo, 0x00, "test",
            new [] {PacketType.Write, PacketType.Read, PacketType.Reply, PacketType.Event});
    }
}
