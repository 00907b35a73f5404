/*
 * Gives the reasons an external chat closed, numbered 0 to 6 in sequence rather than as bits, so
 * one value holds exactly one reason.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum ExternalChatCloseReason
    {
        /// <summary>
        /// ECCRLogoutByAnonymous is 0, so an unset reason reads as this one. Protobuf carries the
        /// number, not the ProtoEnum name.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"ECCR_LogoutByAnonymous")]
        ECCRLogoutByAnonymous = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"ECCR_LogoutByExtension")]
        ECCRLogoutByExtension = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"ECCR_BlockedByExtension")]
        ECCRBlockedByExtension = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"ECCR_IsHandled")]
        ECCRIsHandled = 3,
        [global::ProtoBuf.ProtoEnum(Name = @"ECCR_NoAgentsAvailable")]
        ECCRNoAgentsAvailable = 4,
        [global::ProtoBuf.ProtoEnum(Name = @"ECCR_NotAvailable")]
        ECCRNotAvailable = 5,
        [global::ProtoBuf.ProtoEnum(Name = @"ECCR_AutoClose")]
        ECCRAutoClose = 6
    }
}
