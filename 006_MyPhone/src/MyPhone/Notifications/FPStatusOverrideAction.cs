/*
 * Defines three override actions numbered 1 to 3. No member has 0, the C# default, so an unset
 * value matches none of them.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum FPStatusOverrideAction
    {
        [global::ProtoBuf.ProtoEnum(Name = @"FPOverride_ResetOverrideProfile")]
        FPOverrideResetOverrideProfile = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"FPOverride_SetAsOverrideProfile")]
        FPOverrideSetAsOverrideProfile = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"FPOverride_SetCurrentLeaveOverride")]
        FPOverrideSetCurrentLeaveOverride = 3
    }
}
