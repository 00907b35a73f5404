/*
 * Base for all subcommand types: each instance ties an Id and name to a Command and a list of
 * allowed packet types. Get resolves a pair of numeric ids through Command, and equality and
 * hashing use Command and Id only, ignoring name and runtime subtype.
 */
using System;
using System.Linq;

namespace Fenlario.NET.Sdk.LanvaRen
{
    public abstract class Subcommand : Enumeration, IEquatable<Subcommand>
    {
        /// <summary>
        /// EmptySubcommand instance for Command.Ack; IsEmpty is true for it.
        /// </summary>
        internal static readonly Subcommand Ack = new EmptySubcommand(Command.Ack);
        readonly PacketType[] supportedAttributes;

        protected Subcommand(Command command, int id, string name, PacketType[] supportedAttributes)
            : base(id, name)
        {
            Command = command;
            this.supportedAttributes = supportedAttributes;
        }

        public static Subcommand Get(int commandId, int subcommandId)
        {
            var command = Command.Get(commandId);

            return command.GetSubcommand(subcommandId);
        }

        public Command Command { get; }

        /// <summary>
        /// Linear search of the array, so listing order never matters.
        /// </summary>
        public bool Supports(PacketType packetType) => supportedAttributes.Contains(packetType);

        public bool IsEmpty => this is EmptySubcommand;

        /// <summary>
        /// For EchoSubcommand.Test this is Command.Echo's Name followed by ".test".
        /// </summary>
        public string FullName => Command.Name + "." + Name;

        public static bool operator ==(Subcommand a, Subcommand b) => a?.Equals(b) ?? (object) b == null;

        public static bool operator !=(Subcommand a, Subcommand b) => !(a == b);

        public override bool Equals(object obj) => Equals(obj as Subcommand);

        public bool Equals(Subcommand other) => other != null && Id == other.Id && Command == other.Command;

        public override int GetHashCode()
        {
            var hashCode = 1460282102;
            hashCode = hashCode * -1521134295 + Command.GetHashCode();
            hashCode = hashCode * -1521134295 + Id.GetHashCode();
            return hashCode;
        }

        public override string ToString() => FullName;
    }
}
