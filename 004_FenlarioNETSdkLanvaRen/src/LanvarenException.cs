/*
 * Base exception for this library; only code inside the assembly can construct it directly.
 */
using System;

namespace Fenlario.NET.Sdk.LanvaRen
{
    public class LanvaRenException : Exception
    {
        internal LanvaRenException(string message) : base(message)
        {
        }
    }
}
