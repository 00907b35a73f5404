/*
 * Formats a byte array as space-separated two-digit uppercase hex; for example {0x0A, 0xFF}
 * becomes "0A FF".
 */
using System.Linq;

namespace Fenlario.NET.Sdk.LanvaRen
{
    internal static class ByteExtensions
    {
        public static string ToHex(this byte[] bytes)
        {
            return string.Join(" ", bytes.Select(b => b.ToString("X2")));
        }
    }
}
