namespace Fenlario.NET.Sdk.LanvaRen
{
    /// <summary>
    /// The packet type sits in the top two bits of header byte 3; the low six bits hold the length.
    /// </summary>
    public enum PacketType : byte
    {
        Read = 0x00,
        Write = 0x40,
        Reply = 0x80,
        Event = 0xC0
    }
}
