/*
 * Returns a random byte from 0 to 255 using the shared Random.
 */
using System;

namespace Fenlario.NET.Sdk.LanvaRen.Utilities
{
    internal static class RandomByte
    {
        /// <summary>
        /// The upper bound 256 is exclusive, so 255 is the largest value.
        /// </summary>
        public static byte Next() => (byte)Random.Shared.Next(0, 256);
    }
}
