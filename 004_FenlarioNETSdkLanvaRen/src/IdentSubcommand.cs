namespace Fenlario.NET.Sdk.LanvaRen
{
    /// <summary>
    /// Identification subcommands; each is read with a Reply.
    /// </summary>
    public class IdentSubcommand : Subcommand
    {
        private IdentSubcommand(Command command, int id, string name, PacketType[] supportedAttributes) : base(command, id, name, supportedAttributes)
        {
        }

        public static readonly IdentSubcommand Pid = new IdentSubcommand(Command.Ident, 0x02, "PID",
            new [] {PacketType.Read, PacketType.Reply});

        public static readonly IdentSubcommand SerialNumber = new IdentSubcommand(Command.Ident, 0x03, "SERIAL_NUMBER",
            new [] {PacketType.Read, PacketType.Reply});

        public static readonly IdentSubcommand DeviceName = new IdentSubcommand(Command.Ident, 0x07, "DEVICE_NAME",
            new [] {PacketType.Read, PacketType.Reply});

        public static readonly IdentSubcommand Type = new IdentSubcommand(Command.Ident, 0x09, "TYPE",
            new [] {PacketType.Read, PacketType.Reply});

        /// <summary>
        /// The serial number of a child device, whose address is the one data byte of the read.
        /// </summary>
        public static readonly IdentSubcommand ExtSn = new IdentSubcommand(Command.Ident, 0x0e, "EXT_SN",
            new [] {PacketType.Read, PacketType.Reply});
    }
}
