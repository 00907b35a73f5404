/*
 * Defines the fixed set of device addresses used in packet headers as Enumeration instances, each
 * pairing a numeric id with a protocol name. Lookups by id or name go through Enumeration's
 * reflection over these public static fields. Get falls back to a new "Unknown" instance, so any
 * received byte can be represented. Equality and hashing use only the id, and the implicit byte
 * conversion lets an address be written straight into a header byte.
 */
using System;
using System.Collections.Generic;

namespace Fenlario.NET.Sdk.LanvaRen
{
    public class Address : Enumeration, IEquatable<Address>
    {
        public static readonly Address Pc = new Address(0, "PC");
        public static readonly Address Base = new Address(1, "BASE");
        public static readonly Address Secondary = new Address(2, "SECONDARY");
        public static readonly Address Deskstand = new Address(3, "DESKSTAND");
        public static readonly Address Headset1 = new Address(4, "HS1");
        public static readonly Address Headset2 = new Address(5, "HS2");
        public static readonly Address Headset3 = new Address(6, "HS3");
        public static readonly Address Headset4 = new Address(7, "HS4");
        public static readonly Address HeadsetViaUsb = new Address(8, "HS_BT_USB");
        public static readonly Address Mobile = new Address(9, "MOBILE");
        public static readonly Address HeadsetViaCradle = new Address(10, "HS_CRADLE");
        public static readonly Address Cradle = new Address(21, "CRADLE");
        public static readonly Address DeskHub = new Address(48, "DESK_HUB");
        public static readonly Address SecondaryPc = new Address(49, "SECONDARY_PC");
        public static readonly Address ExternalChip1 = new Address(50, "EXT_CHIP");
        public static readonly Address ExternalChip2 = new Address(51, "EXT_CHIP2");
        public static readonly Address Undefined = new Address(255, "GN_NO");

        private Address(int id, string name) : base(id, name) { }

        /// <summary>
        /// Never returns null: an id with no matching field, such as 12, yields a new Address named
        /// "Unknown". It still equals any other Address with id 12 but is not listed by GetAll.
        /// </summary>
        public static Address Get(int id)
        {
            return Find<Address>(id) ?? new Address(id, "Unknown");
        }

        /// <summary>
        /// Matches names case-insensitively with the invariant culture and returns null when
        /// nothing matches; for example "hs1" gives Headset1.
        /// </summary>
        public static Address Parse(string name)
        {
            return Parse<Address>(name);
        }

        public static IEnumerable<Address> GetAll()
        {
            return Enumeration.GetAll<Address>();
        }

        public static implicit operator byte(Address address)
        {
            return address.ToByte();
        }

        /// <summary>
        /// Every predefined id fits in one byte, the largest being 255, and PacketHeader.Read only
        /// produces ids from a single byte.
        /// </summary>
        public byte ToByte()
        {
            return (byte)Id;
        }

        public static bool operator ==(Address a, Address b)
        {
            if (!(a is null))
                return a.Equals(b);

            return b is null;
        }

        public static bool operator !=(Address a, Address b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Address);
        }

        public bool Equals(Address other)
        {
            return other != null && Id == other.Id;
        }

        public override int GetHashCode()
        {
            var hashCode = 1460282102;
            hashCode = hashCode * -1521134295 + Id.GetHashCode();
            return hashCode;
        }
    }
}
