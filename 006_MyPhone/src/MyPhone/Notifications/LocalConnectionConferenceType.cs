/*
 * Tells whether a local connection is a conference and of which kind, 0 to 3. LCCTNotAConference
 * is 0, so an unset value means no conference.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum LocalConnectionConferenceType
    {
        [global::ProtoBuf.ProtoEnum(Name = @"LCCT_NotAConference")]
        LCCTNotAConference = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"LCCT_AdHocPublic")]
        LCCTAdHocPublic = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"LCCT_AdHocPrivate")]
        LCCTAdHocPrivate = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"LCCT_Scheduled")]
        LCCTScheduled = 3
    }
}
