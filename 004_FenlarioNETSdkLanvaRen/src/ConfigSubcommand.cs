/*
 * Defines the fixed set of subcommands under Command.Config, each a static instance pairing a
 * byte-sized id and a protocol name with the packet types it may appear in. Callers test an
 * instance with Supports, which Subcommand answers by searching that array, and compare instances
 * through Subcommand equality, which looks only at Command and Id. Most entries accept Read, Reply
 * and Write; a few are Write-only and one adds Event.
 */
namespace Fenlario.NET.Sdk.LanvaRen
{
    public class ConfigSubcommand : Subcommand
    {
        /// <summary>
        /// Private, so the static fields below are the only ConfigSubcommand instances; every
        /// argument goes straight to the Subcommand base, which keeps the command and the
        /// packet-type array.
        /// </summary>
        private ConfigSubcommand(Command command, int id, string name, PacketType[] supportedAttributes) : base(command, id, name, supportedAttributes)
        {
        }

        /// <summary>
        /// Typical Read/Reply/Write entry: Supports(PacketType.Write) returns true, while
        /// Supports(PacketType.Event) returns false because Event is not in its array.
        /// </summary>
        public static readonly ConfigSubcommand IntellitoneLevel = new ConfigSubcommand(Command.Config, 0x01,
            "INTELLITONE_LEVEL", new [] {PacketType.Read, PacketType.Reply, PacketType.Write});

        public static readonly ConfigSubcommand RingerVolume = new ConfigSubcommand(Command.Config, 0x03, "RINGER_VOLUME",
            new [] {PacketType.Read, PacketType.Reply, PacketType.Write});

        /// <summary>
        /// Ids are not contiguous: after 0x03 the next is 0x13, so a subcommand's id cannot be
        /// inferred from its position in this list.
        /// </summary>
        public static readonly ConfigSubcommand HsRinger = new ConfigSubcommand(Command.Config, 0x13, "HS_RINGER",
            new [] {PacketType.Read, PacketType.Reply, PacketType.Write});

        public static readonly ConfigSubcommand SoundMode = new ConfigSubcommand(Command.Config, 0x15, "SOUND_MODE",
            new [] {PacketType.Read, PacketType.Reply, PacketType.Write});

        public static readonly ConfigSubcommand MuteReminderInterval = new ConfigSubcommand(Command.Config, 0x1e,
            "MUTE_REMINDER_INTERVAL", new [] {PacketType.Read, PacketType.Reply, PacketType.Write});

        public static readonly ConfigSubcommand MusicMode = new ConfigSubcommand(Command.Config, 0x25, "MUSIC_MODE",
            new [] {PacketType.Read, PacketType.Reply, PacketType.Write});

        public static readonly ConfigSubcommand IntellitoneSoundLevel = new ConfigSubcommand(Command.Config, 0x26,
            "INTELLITONE_SOUND_LEVEL", new [] {PacketType.Read, PacketType.Reply, PacketType.Write});

        /// <summary>
        /// SpeedNumber (0x2a) and SpeedNumber2 (0x8b) have different ids, so Subcommand equality
        /// treats them as unrelated entries.
        /// </summary>
        public static readonly ConfigSubcommand SpeedNumber = new ConfigSubcommand(Command.Config, 0x2a, "SPEED_NUMBER",
            new [] {PacketType.Read, PacketType.Reply, PacketType.Write});

        public static readonly ConfigSubcommand Busylight = new ConfigSubcommand(Command.Config, 0x39, "BUSYLIGHT",
            new [] {PacketType.Read, PacketType.Reply, PacketType.Write});

        public static readonly ConfigSubcommand RingtoneType = new ConfigSubcommand(Command.Config, 0x3d, "RINGTONE_TYPE",
            new [] {PacketType.Read, PacketType.Reply, PacketType.Write});

        public static readonly ConfigSubcommand ButtonSounds = new ConfigSubcommand(Command.Config, 0x3f, "BUTTON_SOUNDS",
            new [] {PacketType.Read, PacketType.Reply, PacketType.Write});

        public static readonly ConfigSubcommand SoftphoneIntegration = new ConfigSubcommand(Command.Config, 0x4c,
            "SOFTPHONE_INTEGRATION", new [] {PacketType.Read, PacketType.Reply, PacketType.Write});

        public static readonly ConfigSubcommand AssetTag = new ConfigSubcommand(Command.Config, 0x5b, "ASSET_TAG",
            new [] {PacketType.Read, PacketType.Reply, PacketType.Write});

        public static readonly ConfigSubcommand SidetoneLevel = new ConfigSubcommand(Command.Config, 0x68, "SIDETONE_LEVEL",
            new [] {PacketType.Read, PacketType.Reply, PacketType.Write});

        public static readonly ConfigSubcommand Speaker = new ConfigSubcommand(Command.Config, 0x82, "SPEAKER",
            new [] {PacketType.Read, PacketType.Reply, PacketType.Write});

        public static readonly ConfigSubcommand SidetoneMute = new ConfigSubcommand(Command.Config, 0x85, "SIDETONE_MUTE",
            new [] {PacketType.Read, PacketType.Reply, PacketType.Write});

        public static readonly ConfigSubcommand SelectButtonFunction = new ConfigSubcommand(Command.Config, 0x8a,
            "SELECT_BUTTON_FUNCTION", new [] {PacketType.Read, PacketType.Reply, PacketType.Write});

        public static readonly ConfigSubcommand SpeedNumber2 = new ConfigSubcommand(Command.Config, 0x8b, "SPEED_NUMBER2",
            new [] {PacketType.Read, PacketType.Reply, PacketType.Write});

        /// <summary>
        /// Lists Write before Read and Reply; Supports uses Contains on the array, so order changes
        /// nothing and the accepted set matches the entries above.
        /// </summary>
        public static readonly ConfigSubcommand SmartRinger = new ConfigSubcommand(Command.Config, 0xda, "SMART_RINGER",
            new [] {PacketType.Write, PacketType.Read, PacketType.Reply});

        /// <summary>
        /// Write-only: Supports returns false for Read, Reply and Event, so a check through
        /// Supports rejects a Read of this entry.
        /// </summary>
        public static readonly ConfigSubcommand BtMultimicRecordingConfig = new ConfigSubcommand(Command.Config, 0xe0,
            "BT_MULTIMIC_RECORDING_CONFIG", new [] {PacketType.Write});

        public static readonly ConfigSubcommand NtpsecConfig = new ConfigSubcommand(Command.Config, 0xe1, "NTPSEC_CONFIG",
            new [] {PacketType.Read, PacketType.Reply, PacketType.Write});

        public static readonly ConfigSubcommand IotedgeConfig = new ConfigSubcommand(Command.Config, 0xe2, "IOTEDGE_CONFIG",
            new [] {PacketType.Write});

        public static readonly ConfigSubcommand VoiceIndicator = new ConfigSubcommand(Command.Config, 0xe3, "VOICE_INDICATOR",
            new [] {PacketType.Read, PacketType.Reply, PacketType.Write});

        /// <summary>
        /// The only Config entry that also lists Event, so Supports(PacketType.Event) is true here
        /// and false for every other ConfigSubcommand.
        /// </summary>
        public static readonly ConfigSubcommand SpatialSound = new ConfigSubcommand(Command.Config, 0xe4, "SPATIAL_SOUND",
            new [] {PacketType.Read, PacketType.Reply, PacketType.Write, PacketType.Event});

        public static readonly ConfigSubcommand SpotifyOneTap = new ConfigSubcommand(Command.Config, 0xe5, "SPOTIFY_ONE_TAP",
            new [] {PacketType.Read, PacketType.Reply, PacketType.Write});

        /// <summary>
        /// Shares the name ROOM_BOUNDARY with VideoSubcommand.RoomBoundary, but the ids differ
        /// (0xe6 against 0x34), so Equals returns false for the pair, and FullName tells them apart
        /// by its command prefix.
        /// </summary>
        public static readonly ConfigSubcommand RoomBoundary = new ConfigSubcommand(Command.Config, 0xe6, "ROOM_BOUNDARY",
            new [] {PacketType.Read, PacketType.Reply, PacketType.Write});

        public static readonly ConfigSubcommand PrePairedSerialNumber = new ConfigSubcommand(Command.Config, 0xea,
            "PRE_PAIRED_SERIAL_NUMBER", new [] {PacketType.Read, PacketType.Reply, PacketType.Write});

        public static readonly ConfigSubcommand Timezone = new ConfigSubcommand(Command.Config, 0xec, "TIMEZONE",
            new [] {PacketType.Read, PacketType.Reply, PacketType.Write});

        /// <summary>
        /// Write-only, as are IotedgeConfig, BtMultimicRecordingConfig and the Netproxycfg entry
        /// below.
        /// </summary>
        public static readonly ConfigSubcommand Jabrapluscfg = new ConfigSubcommand(Command.Config, 0xed, "JABRAPLUSCFG",
            new[] {PacketType.Write});

        public static readonly ConfigSubcommand Netproxycfg = new ConfigSubcommand(Command.Config, 0xee, "NETPROXYCFG",
            new[] {PacketType.Write});
    }
}
