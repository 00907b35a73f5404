/*
 * Collects Read, Write, Reply and Event in a single static array for internal callers.
 */
namespace Fenlario.NET.Sdk.LanvaRen
{
    internal static class PacketTypes
    {
        public static readonly PacketType[] All = new[]
        {
            PacketType.Read,
            PacketType.Write,
            PacketType.Reply,
            PacketType.Event,
        };
    }
}
