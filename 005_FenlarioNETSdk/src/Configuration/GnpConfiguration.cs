/*
 * Holds the GNP source address, which is Address.Pc unless the file sets it.
 */
using Fenlario.NET.Sdk.LanvaRen;

namespace Fenlario.NET.Sdk.Configuration
{
    internal class GnpConfiguration
    {
        public Address SourceAddress { get; set; } = Address.Pc;
    }
}
