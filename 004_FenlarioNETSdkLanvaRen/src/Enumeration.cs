/*
 * Base class for the enum-like types in this library: each subclass exposes its values as public
 * static readonly fields, and the static lookups find them by reflection. Find and Parse return
 * null when nothing matches, while FromValue throws, so callers choose between a fallback and a
 * hard failure. Equality here requires both the same runtime type and the same id, and ToString
 * gives the protocol name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Fenlario.NET.Sdk.LanvaRen
{
    public abstract class Enumeration: IEquatable<Enumeration>
    {
        protected Enumeration(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Name { get; }

        public int Id { get; }

        internal static T FromValue<T>(int value) where T : Enumeration
        {
            return (T) FromValue(typeof (T), value);
        }

        /// <summary>
        /// Throws InvalidOperationException naming the type, for example "The value 9 is not a
        /// valid Command ID.", instead of returning null.
        /// </summary>
        protected static Enumeration FromValue(Type t, int value)
        {
            var item = FindItem(t, item => item.Id == value);
            if (item == null)
            {
                throw new InvalidOperationException($"The value {value} is not a valid {t.Name} ID.");
            }
            return item;
        }

        internal static T Find<T>(int value) where T : Enumeration
        {
            return FindItem(typeof(T), item => item.Id == value) as T;
        }

        protected static Enumeration Find(Type t, int value)
        {
            return FindItem(t, item => item.Id == value) as Enumeration;
        }

        internal static T Parse<T>(string name) where T : Enumeration
        {
            return FindItem(typeof(T), item => 
                string.Equals(item.Name, name, StringComparison.InvariantCultureIgnoreCase)) as T;
        }

        protected static Enumeration Parse(Type enumerationType, string name) 
        {
            return FindItem(enumerationType, item => string.Equals(item.Name, name, StringComparison.InvariantCultureIgnoreCase)); 
        }

        /// <summary>
        /// Reads the fields by reflection again on every call; if two fields share an id or name,
        /// the first one in field order wins.
        /// </summary>
        private static Enumeration FindItem(Type t, Func<Enumeration, bool> predicate)
        {
            return GetAll(t).FirstOrDefault(predicate);
        }

        public override string ToString()
        {
            return Name;
        }

        protected static IEnumerable<T> GetAll<T>() where T : Enumeration
        {
            return GetAll(typeof(T)).Cast<T>();
        }

        /// <summary>
        /// Only public static fields declared on the given type itself are read, so values from a
        /// base class are not listed. Every such field must hold an Enumeration, or the cast throws
        /// during enumeration.
        /// </summary>
        private static IEnumerable<Enumeration> GetAll(Type enumType)
        {
            return enumType
                .GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly)
                .Select(f => f.GetValue(null))
                .Cast<Enumeration>();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Enumeration);
        }

        public bool Equals(Enumeration other)
        {
            if (other != null && GetType().Equals(other.GetType()))
            {
                return Id.Equals(other.Id);
            }
            return false;
        }

        public override int GetHashCode()
        {
            var hashCode = 1460282102;
            hashCode = hashCode * -1521134295 + GetType().GetHashCode();
            hashCode = hashCode * -1521134295 + Id.GetHashCode();
            return hashCode;
        }
    }
}
