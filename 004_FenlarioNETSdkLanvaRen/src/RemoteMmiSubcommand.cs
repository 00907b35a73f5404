/*
 * Defines the subcommands under Command.RemoteMmi as static instances at the consecutive ids 0x00
 * through 0x0b. Each carries a protocol name and the array that Supports searches; equality in the
 * Subcommand base compares only Command and Id, so names play no part in it.
 */
namespace Fenlario.NET.Sdk.LanvaRen
{
    /// <summary>
    /// Remote button and LED control. Each subcommand accepts Write alone, Read with Reply,
    /// or Event.
    /// </summary>
    public class RemoteMmiSubcommand : Subcommand
    {
        /// <summary>
        /// Private, so these twelve static fields are the only instances.
        /// </summary>
        private RemoteMmiSubcommand(Command command, int id, string name, PacketType[] supportedAttributes) : base(command, id, name, supportedAttributes)
        {
        }

        /// <summary>
        /// GetAppId, FeatureStatus and FeatureLedStatus are the Read/Reply entries here.
        /// </summary>
        public static readonly RemoteMmiSubcommand GetAppId = new RemoteMmiSubcommand(Command.RemoteMmi, 0x00, "GET_APP_ID",
            new [] {PacketType.Read, PacketType.Reply});

        public static readonly RemoteMmiSubcommand ReleaseAppId = new RemoteMmiSubcommand(Command.RemoteMmi, 0x01, "RELEASE_APP_ID",
            new [] {PacketType.Write});

        /// <summary>
        /// Despite the Get prefix, GetFocus and GetLedFocus list Write only, so
        /// Supports(PacketType.Read) is false for both.
        /// </summary>
        public static readonly RemoteMmiSubcommand GetFocus = new RemoteMmiSubcommand(Command.RemoteMmi, 0x02, "GET_FOCUS",
            new [] {PacketType.Write});

        public static readonly RemoteMmiSubcommand ReleaseFocus = new RemoteMmiSubcommand(Command.RemoteMmi, 0x03, "RELEASE_FOCUS",
            new [] {PacketType.Write});

        /// <summary>
        /// Holds a one-element array whose single entry is Event.
        /// </summary>
        public static readonly RemoteMmiSubcommand ButtonEvent = new RemoteMmiSubcommand(Command.RemoteMmi, 0x04, "BUTTON_EVENT",
            new [] {PacketType.Event});

        /// <summary>
        /// Also Event-only, but under its own id 0x05, so it never equals ButtonEvent.
        /// </summary>
        public static readonly RemoteMmiSubcommand ButtonEventUnsolicited = new RemoteMmiSubcommand(Command.RemoteMmi, 0x05, "BUTTON_EVENT_UNSOLICITED",
            new [] {PacketType.Event});

        /// <summary>
        /// SetButtonLed and SetLed are both Write-only yet distinct entries, with ids 0x06 and
        /// 0x0a.
        /// </summary>
        public static readonly RemoteMmiSubcommand SetButtonLed = new RemoteMmiSubcommand(Command.RemoteMmi, 0x06, "SET_BUTTON_LED",
            new [] {PacketType.Write});

        public static readonly RemoteMmiSubcommand FeatureStatus = new RemoteMmiSubcommand(Command.RemoteMmi, 0x07, "FEATURE_STATUS",
            new [] {PacketType.Read, PacketType.Reply});

        public static readonly RemoteMmiSubcommand GetLedFocus = new RemoteMmiSubcommand(Command.RemoteMmi, 0x08, "GET_LED_FOCUS",
            new [] {PacketType.Write});

        public static readonly RemoteMmiSubcommand ReleaseLedFocus = new RemoteMmiSubcommand(Command.RemoteMmi, 0x09, "RELEASE_LED_FOCUS",
            new [] {PacketType.Write});

        public static readonly RemoteMmiSubcommand SetLed = new RemoteMmiSubcommand(Command.RemoteMmi, 0x0a, "SET_LED",
            new [] {PacketType.Write});

        public static readonly RemoteMmiSubcommand FeatureLedStatus = new RemoteMmiSubcommand(Command.RemoteMmi, 0x0b, "FEATURE_LED_STATUS",
            new [] {PacketType.Read, PacketType.Reply});
    }
}
