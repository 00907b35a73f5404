/*
 * Defines two subcommands under Command.Status; both accept Event, Read and Reply, and only
 * BusyState also accepts Write, so Supports(PacketType.Write) is false for HsBattery.
 */
namespace Fenlario.NET.Sdk.LanvaRen
{
    public class StatusSubcommand : Subcommand
    {
        private StatusSubcommand(Command command, int id, string name, PacketType[] supportedAttributes) : base(command, id, name, supportedAttributes)
        {
        }

        public static readonly StatusSubcommand HsBattery = new StatusSubcommand(Command.Status, 0x02, "HS_BATTERY",
            new [] {PacketType.Event, PacketType.Read, PacketType.Reply});

        public static readonly StatusSubcommand BusyState = new StatusSubcommand(Command.Status, 0x08, "BUSY_STATE",
            new [] {PacketType.Event, PacketType.Read, PacketType.Reply, PacketType.Write});
    }
}
