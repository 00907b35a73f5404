/*
 * Enumerates the LanvaRen command groups carried in byte 4 of a packet header, each tied to the
 * type that holds its subcommands. Command.Get maps a received byte to one of these instances or
 * to an UnknownCommand. GetSubcommand then looks up the subcommand id among the public static
 * fields of SubcommandType. PacketHeader.Read relies on this pair to turn header bytes into
 * objects, and equality uses the id alone, so decoded and predefined instances compare equal.
 */
using System;

namespace Fenlario.NET.Sdk.LanvaRen
{
    public class Command : Enumeration, IEquatable<Command>
    {
        public static readonly Command Ident = new Command(0x02, "IDENT", "Identification command to read device identification parameters", typeof(IdentSubcommand));
        public static readonly Command Device = new Command(0x0D, "DEVICE", "Device commands.", typeof(DeviceSubcommand));
        public static readonly Command Status = new Command(0x12, "STATUS", "Status commands.", typeof(StatusSubcommand));
        public static readonly Command Config = new Command(0x13, "CONFIG", "Configuration command to read or write device configuration parameters", typeof(ConfigSubcommand));
        public static readonly Command Log = new Command(0x23, "LOG", "The LanvaRen LOG command group is used for logging device data on an external system.", typeof(LogSubcommand));
        public static readonly Command RemoteMmi = new Command(0x24, "REMOTE_MMI", "GNP Remote MMI - Host controlled MMI stored in non persistent memory, supporting 3rd party App interaction.", typeof(RemoteMmiSubcommand));
        public static readonly Command Video = new Command(0x26, "VIDEO", "Video commands.", typeof(VideoSubcommand));
        public static readonly Command DeviceLinking = new Command(0x28, "DEVICE_LINKING", "Device linking commands used between devices and modules within a linking system.", typeof(DeviceLinkingSubcommand));
        
        public static readonly Command Echo = new Command(252, "ECHO", @"
 * The LanvaRen echo command has no subcommands.@n@n
 * READ must echo all data back in a REPLY@n
 * WRITE must be ACKed@n
 * EVENT must be accepted without any subcommand@n
    ", typeof(EchoSubcommand));

        public static readonly Command Nack = new Command(254, "NACK", @"
 * ACK and NACK are the only legal replies to a WRITE cmd
 * Only WRITE cmds may result in ACK replies
 * NACK may be return only as a result of either a READ or a WRITE
 * The GN negative acknowledge command has the following subcommands:
    ", typeof(NackSubcommand));

        public static readonly Command Ack = new Command(255, "ACK", @"
 * ACK and NACK are the only legal replies to a WRITE cmd
 * Only WRITE cmds may result in ACK replies.@n
 * The LanvaRen acknowledge command has no subcommands.
    ", typeof(AckSubcommand));

        /// <summary>
        /// The type searched by GetSubcommand; every public static field it declares must hold an
        /// Enumeration, because the reflection lookup casts each one.
        /// </summary>
        public Type SubcommandType { get; }
        public string Description { get; }

        protected Command(int id, string name, string description, Type subcommandType) : base(id, name)
        {
            Description = description;
            SubcommandType = subcommandType;
        }

        /// <summary>
        /// Never returns null: an id with no predefined command, such as 0x30, becomes an
        /// UnknownCommand carrying that id.
        /// </summary>
        public static Command Get(int id)
        {
            return Find<Command>(id) ?? new UnknownCommand(id);
        }

        /// <summary>
        /// An id not found in SubcommandType gives an UnknownSubcommand bound to this command, so
        /// header parsing does not fail on unrecognised subcommands; the method is virtual so
        /// derived commands can replace the lookup.
        /// </summary>
        public virtual Subcommand GetSubcommand(int subcommandId)
        {
            return Find(SubcommandType, subcommandId) as Subcommand ?? new UnknownSubcommand(this, subcommandId);
        }

        public static bool operator ==(Command a, Command b)
        {
            if (!(a is null))
                return a.Equals(b);

            return b is null;
        }

        public static bool operator !=(Command a, Command b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Command);
        }

        /// <summary>
        /// Compares ids only, without checking the runtime type, so an UnknownCommand and a
        /// predefined command with the same id compare equal.
        /// </summary>
        public bool Equals(Command other)
        {
            return !(other is null) && (Id == other.Id);
        }

        public override int GetHashCode()
        {
            var hashCode = 1460282102;
            hashCode = hashCode * -1521134295 + Id.GetHashCode();
            return hashCode;
        }
    }
}
