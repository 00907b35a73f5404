/*
 * Small helpers that join byte arrays and print bytes as 0x-prefixed hex.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fenlario.NET.Sdk.LanvaRen
{
    internal static class Bytes
    {
        public const byte Zero = 0x00;

        public static byte[] Concat(byte b, byte[] bytes)
        {
            var newArray = new byte[bytes.Length + 1];
            newArray[0] = b;
            bytes.CopyTo(newArray, 1);
            return newArray;
        }

        /// <summary>
        /// When either side is empty, the other array itself is returned rather than a copy, so
        /// callers must not assume the result is a fresh array.
        /// </summary>
        public static byte[] Concat(byte[] a, byte[] b)
        {
            if (a.Length == 0)
                return b;
            if (b.Length == 0)
                return a;

            var newArray = new byte[a.Length + b.Length];
            a.CopyTo(newArray, 0);
            b.CopyTo(newArray, a.Length);
            return newArray;
        }

        /// <summary>
        /// Joins pairwise from left to right, so arrays of lengths 2, 0 and 3 give a 5-byte result;
        /// with one argument that same array is returned.
        /// </summary>
        public static byte[] Concat(params byte[][] arrays)
        {
            if (arrays.Length == 0)
                return Array.Empty<byte>();

            if (arrays.Length == 1)
                return arrays[0];

            var ret = arrays[0];
            for (int i = 1; i < arrays.Length; i++)
                ret = Concat(ret, arrays[i]);
            return ret;
        }

        /// <summary>
        /// Prints {0x0A, 0xFF} as "0x0A 0xFF".
        /// </summary>
        public static string PrintInHex(IEnumerable<byte> bytes)
        {
            return string.Join(" ", bytes.Select(b => $"0x{b:X2}"));
        }
    }
}
