/*
 * Describes a GNP command as a command and subcommand byte pair, plus how to turn a reply packet
 * into a value and a value into payload bytes. The interfaces split read, write and read-write, so
 * channel methods can ask for only what they use. Their variance lets, for example, an
 * IGnpReadCommand<string> be passed where an IGnpReadCommand<object> is expected. The classes
 * store the two conversions as delegates, and GnpCommands holds shared instances for entering and
 * ending config mode.
 */
using System;
using Fenlario.NET.Sdk.GNP.Types;

namespace Fenlario.NET.Sdk.GNP.Types
{
    internal interface IGnpCommandAndSubCommand
    {
        byte Command { get; }
        byte SubCommand { get; }
    }

    internal interface IGnpReadCommand<out TRead> : IGnpCommandAndSubCommand
    {
        TRead Deserialize(GnpPacket packet);
    }

    internal interface IGnpWriteCommand<in TWrite> : IGnpCommandAndSubCommand
    {
        byte[] Serialize(TWrite value);
    }

    internal interface IGnpReadWriteCommand<out TRead, in TWrite> : IGnpReadCommand<TRead>, IGnpWriteCommand<TWrite>
    {
    }
}

namespace Fenlario.NET.Sdk.GNP.Commands
{
    /// <summary>
    /// Stores the delegate as given; nothing is checked at construction, so a null delegate fails
    /// only when Deserialize runs.
    /// </summary>
    internal class GnpReadCommand<TRead> : IGnpReadCommand<TRead>
    {
        private readonly Func<GnpPacket, TRead> deserialize;

        public GnpReadCommand(byte command, byte subCommand, Func<GnpPacket, TRead> deserialize)
        {
            Command = command;
            SubCommand = subCommand;
            this.deserialize = deserialize;
        }

        /// <summary>
        /// Casts the enum values to the byte pair kept by the other constructor.
        /// </summary>
        public GnpReadCommand(GnpCommand command, GnpSubCommand subCommand, Func<GnpPacket, TRead> deserialize)
            : this((byte)command, (byte)subCommand, deserialize)
        {
        }

        public byte Command { get; }
        public byte SubCommand { get; }

        public TRead Deserialize(GnpPacket packet) => deserialize(packet);
    }

    internal class GnpWriteCommand<TWrite> : IGnpWriteCommand<TWrite>
    {
        private readonly Func<TWrite, byte[]> serialize;

        public GnpWriteCommand(byte command, byte subCommand, Func<TWrite, byte[]> serialize)
        {
            Command = command;
            SubCommand = subCommand;
            this.serialize = serialize;
        }

        public GnpWriteCommand(GnpCommand command, GnpSubCommand subCommand, Func<TWrite, byte[]> serialize)
            : this((byte)command, (byte)subCommand, serialize)
        {
        }

        public byte Command { get; }
        public byte SubCommand { get; }

        public byte[] Serialize(TWrite value) => serialize(value);
    }

    /// <summary>
    /// Reading and writing share one command and subcommand pair.
    /// </summary>
    internal class GnpReadWriteCommand<TRead, TWrite> : IGnpReadWriteCommand<TRead, TWrite>
    {
        private readonly Func<GnpPacket, TRead> deserialize;
        private readonly Func<TWrite, byte[]> serialize;

        public GnpReadWriteCommand(byte command, byte subCommand, Func<GnpPacket, TRead> deserialize, Func<TWrite, byte[]> serialize)
        {
            Command = command;
            SubCommand = subCommand;
            this.deserialize = deserialize;
            this.serialize = serialize;
        }

        /// <summary>
        /// Extends an existing read command with a serializer, reusing its command, subcommand and
        /// deserializer.
        /// </summary>
        public GnpReadWriteCommand(IGnpReadCommand<TRead> read, Func<TWrite, byte[]> serialize)
            : this(read.Command, read.SubCommand, read.Deserialize, serialize)
        {
        }

        public byte Command { get; }
        public byte SubCommand { get; }

        public TRead Deserialize(GnpPacket packet) => deserialize(packet);

        public byte[] Serialize(TWrite value) => serialize(value);
    }

    /// <summary>
    /// Device commands used by maintenance: asking for config mode and ending it.
    /// </summary>
    internal static class GnpCommands
    {
        /// <summary>
        /// The reply decodes to true only when the payload has at least one byte and the first byte
        /// is non-zero. An empty payload reads as false rather than throwing.
        /// </summary>
        public static readonly IGnpReadCommand<bool> GnpEnterConfigMode = new GnpReadCommand<bool>(
            (byte)GnpCommand.Events, 0x11, packet => packet.Payload.Length > 0 && packet.Payload[0] != 0);

        /// <summary>
        /// The payload is a single byte: 1 when reboot is true, 0 otherwise.
        /// </summary>
        public static readonly IGnpWriteCommand<bool> GnpEndConfigMode = new GnpWriteCommand<bool>(
            (byte)GnpCommand.Events, 0x12, reboot => new[] { reboot ? (byte)1 : (byte)0 });
    }
}
