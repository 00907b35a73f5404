/*
 * Defines three subcommands under Command.Video at ids 0x33 to 0x35. VideoDebug takes Event but
 * not Write, while RoomBoundary and PrivacyCover take Write but not Event; all three take Read and
 * Reply.
 */
namespace Fenlario.NET.Sdk.LanvaRen
{
    public class VideoSubcommand : Subcommand
    {
        private VideoSubcommand(Command command, int id, string name, PacketType[] supportedAttributes) : base(command, id, name, supportedAttributes)
        {
        }

        public static readonly VideoSubcommand VideoDebug = new VideoSubcommand(Command.Video, 0x33, "VIDEO_DEBUG",
            new [] {PacketType.Read, PacketType.Reply, PacketType.Event});

        public static readonly VideoSubcommand RoomBoundary = new VideoSubcommand(Command.Video, 0x34, "ROOM_BOUNDARY",
            new [] {PacketType.Read, PacketType.Reply, PacketType.Write});

        public static readonly VideoSubcommand PrivacyCover = new VideoSubcommand(Command.Video, 0x35, "PRIVACY_COVER",
            new [] {PacketType.Read, PacketType.Reply, PacketType.Write});
    }
}
