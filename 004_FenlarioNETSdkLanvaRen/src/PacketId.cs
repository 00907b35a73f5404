/*
 * Wraps a one-byte packet id that may stay unset until EnsureId fills it from a PacketIdSequence;
 * equality, hashing and text all use Value.
 */
using System;
using Fenlario.NET.Sdk.LanvaRen.Utilities;

namespace Fenlario.NET.Sdk.LanvaRen
{
    public class PacketId : IEquatable<PacketId>
    {
        public static readonly PacketId EventId = new PacketId(0);

        /// <summary>
        /// Null means unset; Value then reads 0, so an unset id compares equal to EventId.
        /// </summary>
        private byte? value;

        public PacketId(byte value)
        {
            this.value = value;
        }

        private PacketId(byte? value)
        {
            this.value = value;
        }

        public byte Value => value.GetValueOrDefault();

        public static PacketId New() => new PacketId(RandomByte.Next());

        public static PacketId Unset() => new PacketId(null);

        /// <summary>
        /// Adds one and wraps: 0x05 gives 0x06, and 0xff gives 0x00; an unset id counts as 0 and
        /// gives 1.
        /// </summary>
        public PacketId Next()
        {
            var next = Value == 0xff
                       ? 0
                       : Value + 1;

            return new PacketId((byte) next);
        }

        /// <summary>
        /// Fills the id in place only while it is unset, so a later call neither changes it nor
        /// advances the sequence.
        /// </summary>
        internal void EnsureId(PacketIdSequence sequence)
        {
            if (value == null)
            {
                value = sequence.GetNextId().Value;
            }
        }

        public static bool operator ==(PacketId a, PacketId b) => a?.Equals(b) ?? (object) b == null;

        public static bool operator !=(PacketId a, PacketId b) => !(a == b);

        public override bool Equals(object other) => Equals(other as PacketId);

        public bool Equals(PacketId other) => ((object) other != null) && (other.Value == Value);

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value.ToString();
    }
}
