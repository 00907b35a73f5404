/*
 * Lists where a forward sends a call, numbered 0 to 5 as plain values, not bits, so two
 * destinations can't be combined.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum ForwardDestinationType
    {
        /// <summary>
        /// FDDisconnect is 0, so a destination left at the C# default reads as FDDisconnect.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"FD_Disconnect")]
        FDDisconnect = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"FD_VoiceMail")]
        FDVoiceMail = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"FD_Internal")]
        FDInternal = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"FD_External")]
        FDExternal = 3,
        [global::ProtoBuf.ProtoEnum(Name = @"FD_Rebound")]
        FDRebound = 4,
        [global::ProtoBuf.ProtoEnum(Name = @"FD_Deflect")]
        FDDeflect = 5
    }
}
