using System;
using System.Diagnostics.CodeAnalysis;

namespace _talraNo.Data.Util;

public static class NullableExtensions
{
    public static T ThrowIfNull<T>([NotNullIfNotNull(nameof(value))] this T? value) where T : class
    {
        // This guards reference types; the struct overload below handles Nullable<T>, because one
        // generic method cannot constrain both.
        if (value is null)
            throw new ArgumentNullException(nameof(value));
        return value;
    }

    public static T GetValueOrThrow<T>(this T? value) where T : struct
    {
        if (!value.HasValue)
            throw new ArgumentNullException(nameof(value));
        return value.GetValueOrDefault();
    }
}
