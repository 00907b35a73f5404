/*
 * Defines the subcommands under Command.Nack as static instances: NoErrorCode at 0x00 and fifteen
 * codes at the consecutive ids 0xf1 through 0xff. Every entry lists Read and Reply only, so
 * Supports returns false for Write and Event on any of them. Comparison goes through the
 * Subcommand base, where equality depends on Command and Id alone.
 */
namespace Fenlario.NET.Sdk.LanvaRen
{
    public class NackSubcommand : Subcommand
    {
        /// <summary>
        /// Private, so the sixteen static fields below are the full set of NackSubcommand
        /// instances.
        /// </summary>
        private NackSubcommand(Command command, int id, string name, PacketType[] supportedAttributes) : base(command, id, name, supportedAttributes)
        {
        }

        /// <summary>
        /// Id 0x00 stands apart from the 0xf1 to 0xff block; nothing in this class uses 0x01
        /// through 0xf0.
        /// </summary>
        public static readonly NackSubcommand NoErrorCode = new NackSubcommand(Command.Nack, 0x00, "NO_ERROR_CODE",
            new [] {PacketType.Read, PacketType.Reply});

        /// <summary>
        /// First of the consecutive block: each following entry adds one to the id, ending at 0xff.
        /// </summary>
        public static readonly NackSubcommand TransmitTimeout = new NackSubcommand(Command.Nack, 0xf1, "TRANSMIT_TIMEOUT",
            new [] {PacketType.Read, PacketType.Reply});

        public static readonly NackSubcommand NoTransport = new NackSubcommand(Command.Nack, 0xf2, "NO_TRANSPORT",
            new [] {PacketType.Read, PacketType.Reply});

        public static readonly NackSubcommand BadState = new NackSubcommand(Command.Nack, 0xf3, "BAD_STATE",
            new [] {PacketType.Read, PacketType.Reply});

        public static readonly NackSubcommand TransmitFailed = new NackSubcommand(Command.Nack, 0xf4, "TRANSMIT_FAILED",
            new [] {PacketType.Read, PacketType.Reply});

        public static readonly NackSubcommand IllegalAddr = new NackSubcommand(Command.Nack, 0xf5, "ILLEGAL_ADDR",
            new [] {PacketType.Read, PacketType.Reply});

        public static readonly NackSubcommand UnknownCmd = new NackSubcommand(Command.Nack, 0xf6, "UNKNOWN_CMD",
            new [] {PacketType.Read, PacketType.Reply});

        public static readonly NackSubcommand FileNotFound = new NackSubcommand(Command.Nack, 0xf7, "FILE_NOT_FOUND",
            new [] {PacketType.Read, PacketType.Reply});

        public static readonly NackSubcommand InternalError = new NackSubcommand(Command.Nack, 0xf8, "INTERNAL_ERROR",
            new [] {PacketType.Read, PacketType.Reply});

        public static readonly NackSubcommand ReplyError = new NackSubcommand(Command.Nack, 0xf9, "REPLY_ERROR",
            new [] {PacketType.Read, PacketType.Reply});

        public static readonly NackSubcommand IllegalParam = new NackSubcommand(Command.Nack, 0xfa, "ILLEGAL_PARAM",
            new [] {PacketType.Read, PacketType.Reply});

        public static readonly NackSubcommand OutOfSequence = new NackSubcommand(Command.Nack, 0xfb, "OUT_OF_SEQUENCE",
            new [] {PacketType.Read, PacketType.Reply});

        public static readonly NackSubcommand NoSpace = new NackSubcommand(Command.Nack, 0xfc, "NO_SPACE",
            new [] {PacketType.Read, PacketType.Reply});

        public static readonly NackSubcommand AccessDenied = new NackSubcommand(Command.Nack, 0xfd, "ACCESS_DENIED",
            new [] {PacketType.Read, PacketType.Reply});

        public static readonly NackSubcommand NoMoreData = new NackSubcommand(Command.Nack, 0xfe, "NO_MORE_DATA",
            new [] {PacketType.Read, PacketType.Reply});

        /// <summary>
        /// Takes 0xff, the highest value a byte holds, closing the block at the top of the one-byte
        /// range.
        /// </summary>
        public static readonly NackSubcommand UnknownSubCmd = new NackSubcommand(Command.Nack, 0xff, "UNKNOWN_SUB_CMD",
            new [] {PacketType.Read, PacketType.Reply});
    }
}
