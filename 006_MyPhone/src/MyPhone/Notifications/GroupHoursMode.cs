/*
 * GHMDefault is 0, meaning no bit is set, and each forced mode takes its own bit from 1 to 16.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum GroupHoursMode
    {
        [global::ProtoBuf.ProtoEnum(Name = @"GHM_Default")]
        GHMDefault = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"GHM_ForceOpened")]
        GHMForceOpened = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"GHM_ForceClosed")]
        GHMForceClosed = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"GHM_ForceBreak")]
        GHMForceBreak = 4,
        [global::ProtoBuf.ProtoEnum(Name = @"GHM_ForceCustomOperator")]
        GHMForceCustomOperator = 8,
        /// <summary>
        /// Bits can be ORed: GHMForceClosed|GHMForceHoliday would be 18, which matches no single
        /// member.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"GHM_ForceHoliday")]
        GHMForceHoliday = 16
    }
}
