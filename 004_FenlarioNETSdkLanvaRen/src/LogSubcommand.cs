/*
 * Defines the subcommands under Command.Log as static instances: Status at 0x00 and event entries
 * at the consecutive ids 0x01 through 0x05.
 */
namespace Fenlario.NET.Sdk.LanvaRen
{
    public class LogSubcommand : Subcommand
    {
        private LogSubcommand(Command command, int id, string name, PacketType[] supportedAttributes) : base(command, id, name, supportedAttributes)
        {
        }

        /// <summary>
        /// Status takes Write, Read and Reply but not Event; the event-only entries below are the
        /// reverse, so Supports(PacketType.Event) separates them.
        /// </summary>
        public static readonly LogSubcommand Status = new LogSubcommand(Command.Log, 0x00, "STATUS",
            new [] {PacketType.Write, PacketType.Read, PacketType.Reply});

        /// <summary>
        /// This and the following EVENT_* entries each hold a one-element array whose single entry
        /// is Event.
        /// </summary>
        public static readonly LogSubcommand EventBool = new LogSubcommand(Command.Log, 0x01, "EVENT_BOOL",
            new [] {PacketType.Event});

        public static readonly LogSubcommand EventByte = new LogSubcommand(Command.Log, 0x02, "EVENT_BYTE",
            new [] {PacketType.Event});

        public static readonly LogSubcommand EventInt = new LogSubcommand(Command.Log, 0x03, "EVENT_INT",
            new [] {PacketType.Event});

        /// <summary>
        /// EventInt2 has its own id 0x04, so Equals keeps it distinct from EventInt at 0x03.
        /// </summary>
        public static readonly LogSubcommand EventInt2 = new LogSubcommand(Command.Log, 0x04, "EVENT_INT2",
            new [] {PacketType.Event});

        public static readonly LogSubcommand EventButtonInteraction = new LogSubcommand(Command.Log, 0x05, "EVENT_BUTTON_INTERACTION",
            new [] {PacketType.Event});
    }
}
