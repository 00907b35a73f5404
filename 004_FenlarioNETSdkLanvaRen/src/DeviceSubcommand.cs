/*
 * Defines the subcommands under Command.Device, each a static instance with its id, protocol name
 * and the packet types Supports accepts.
 */
namespace Fenlario.NET.Sdk.LanvaRen
{
    public class DeviceSubcommand : Subcommand
    {
        private DeviceSubcommand(Command command, int id, string name, PacketType[] supportedAttributes) : base(command, id, name, supportedAttributes)
        {
        }

        /// <summary>
        /// Holds a one-element array whose single entry is Event.
        /// </summary>
        public static readonly DeviceSubcommand AttachEvent = new DeviceSubcommand(Command.Device, 0x01, "ATTACH_EVENT",
            new [] {PacketType.Event});

        public static readonly DeviceSubcommand DetachEvent = new DeviceSubcommand(Command.Device, 0x02, "DETACH_EVENT",
            new [] {PacketType.Event});

        /// <summary>
        /// Read and Reply only: Supports(PacketType.Write) is false for this entry.
        /// </summary>
        public static readonly DeviceSubcommand GetConfigModePermission = new DeviceSubcommand(Command.Device, 0x11,
            "GET_CONFIG_MODE_PERMISSION", new [] {PacketType.Read, PacketType.Reply});

        /// <summary>
        /// Accepts Write and Event but not Read, so no Read/Reply pairing is listed for it.
        /// </summary>
        public static readonly DeviceSubcommand EndConfigMode = new DeviceSubcommand(Command.Device, 0x12,
            "END_CONFIG_MODE", new [] {PacketType.Write, PacketType.Event});

        /// <summary>
        /// Write-only; Supports is false for Read, Reply and Event.
        /// </summary>
        public static readonly DeviceSubcommand PlayRingtone = new DeviceSubcommand(Command.Device, 0x1d, "PLAY_RINGTONE",
            new [] {PacketType.Write});
    }
}
