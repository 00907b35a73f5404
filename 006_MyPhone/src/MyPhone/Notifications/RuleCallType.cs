/*
 * Call scopes for a rule run 1 to 3. RCTAllCalls is 1, not 0, so the C# default 0 names no member.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum RuleCallType
    {
        [global::ProtoBuf.ProtoEnum(Name = @"RCT_AllCalls")]
        RCTAllCalls = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"RCT_InternalCallsOnly")]
        RCTInternalCallsOnly = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"RCT_ExternalCallsOnly")]
        RCTExternalCallsOnly = 3
    }
}
