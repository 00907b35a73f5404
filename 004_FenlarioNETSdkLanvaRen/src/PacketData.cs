/*
 * Base for packet payloads: subclasses supply Serialize, and its bytes are produced once on first
 * use and cached. Indexing, enumeration, equality, hashing and copying all share that one array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Fenlario.NET.Sdk.LanvaRen.DataTypes;

namespace Fenlario.NET.Sdk.LanvaRen
{
    public abstract class PacketData : IEnumerable<byte>, IReadOnlyList<byte>, IEquatable<PacketData>
    {
        public static readonly PacketData Empty = new Raw(Array.Empty<byte>());

        /// <summary>
        /// 57 payload bytes plus a 6-byte header give 63, the largest length the six-bit length
        /// field in byte 3 can express.
        /// </summary>
        public const int MaxSize = 57;

        private readonly Lazy<byte[]> data;

        protected PacketData()
        {
            data = new Lazy<byte[]>(Serialize);
        }

        public byte this[int i] => GetBytes()[i];

        public byte[] GetBytes() => data.Value;

        protected abstract byte[] Serialize();

        public IEnumerator<byte> GetEnumerator()
        {
            return ((IEnumerable<byte>)GetBytes()).GetEnumerator();
        }

        /// <summary>
        /// Cast to byte to match the one-byte data length field in PacketHeader.
        /// </summary>
        public virtual byte Length => (byte)GetBytes().Length;

        public int Count => Length;

        public override bool Equals(object obj) => Equals(obj as PacketData);

        /// <summary>
        /// Equal when it is the same instance or when the serialized bytes match in order, whatever
        /// the subclass; GetHashCode also comes from the bytes, so equal payloads hash alike.
        /// </summary>
        public virtual bool Equals(PacketData other) => other != null && (this == other || GetBytes().SequenceEqual(other.GetBytes())); // Check reference as well as value equality

        internal void CopyTo(byte[] bytes, int headerSize)
        {
            this.data.Value.CopyTo(bytes, headerSize);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = 17;
                foreach (var b in GetBytes())
                    hashCode = hashCode * 31 + b;
                return hashCode;
            }
        }

        public override string ToString()
        {
            return GetBytes().ToHex();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
