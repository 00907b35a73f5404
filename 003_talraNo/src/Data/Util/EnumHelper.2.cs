using System.ComponentModel;

namespace _talraNo.Data.Util
{
    public static class EnumHelper
    {
        public static void ThrowIfOutOfRange<T>(T value)
            where T : Enum
        {
            // Also rejects undeclared numeric values and flag combinations that are not declared
            // members.
            if (Enum.IsDefined(typeof(T), value))
            {
                return;
            }

            // The unboxing cast assumes the enum's underlying type is int; other underlying types
            // throw InvalidCastException here.
            throw new InvalidEnumArgumentException(nameof(value), (int)(object)value, typeof(T));
        }
    }
}
