namespace Fenlario.NET.Sdk.GNP.Types
{
    /// <summary>
    /// GNP addresses as the byte written in a packet's address fields.
    /// </summary>
    public enum GnpAddress : byte
    {
        PcAddr = 0,
        BaseAddr = 1,
        Hs1Addr = 4,
        HsBtUsbAddr = 8,
        HsCradleAddr = 10
    }

    /// <summary>
    /// The packet type as the top two bits of the attribute byte (attribute >> 6).
    /// </summary>
    public enum PacketType
    {
        Read = 0,
        Write = 1,
        Reply = 2,
        Event = 3
    }

    /// <summary>
    /// NACK reasons, with the same ids as LanvaRen's NackSubcommand.
    /// </summary>
    public enum NackSubcommand
    {
        NoErrorCode = 0x00,
        TransmitTimeout = 0xf1,
        NoTransport = 0xf2,
        BadState = 0xf3,
        TransmitFailed = 0xf4,
        IllegalAddr = 0xf5,
        UnknownCmd = 0xf6,
        FileNotFound = 0xf7,
        InternalError = 0xf8,
        ReplyError = 0xf9,
        IllegalParam = 0xfa,
        OutOfSequence = 0xfb,
        NoSpace = 0xfc,
        AccessDenied = 0xfd,
        NoMoreData = 0xfe,
        UnknownSubCmd = 0xff
    }

    /// <summary>
    /// GNP command groups, with the ids of LanvaRen's Command.
    /// </summary>
    public enum GnpCommand : byte
    {
        Identification = 0x02,
        Events = 0x0D
    }

    public enum GnpSubCommand : byte
    {
        Id = 0x01,
        FactoryDefault = 0x02,
        Type = 0x09
    }
}
