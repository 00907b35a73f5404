/*
 * Search fields take one bit each from 1 to 32, so a single mask can hold any set of them.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum SearchByMask
    {
        [global::ProtoBuf.ProtoEnum(Name = @"SBM_FirstName")]
        SBMFirstName = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"SBM_LastName")]
        SBMLastName = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"SBM_Company")]
        SBMCompany = 4,
        [global::ProtoBuf.ProtoEnum(Name = @"SBM_Email")]
        SBMEmail = 8,
        [global::ProtoBuf.ProtoEnum(Name = @"SBM_ExtNumber")]
        SBMExtNumber = 16,
        /// <summary>
        /// For example, SBMFirstName|SBMLastName|SBMEmail is 1+2+8 = 11, and all six together are
        /// 63.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"SBM_OtherNumber")]
        SBMOtherNumber = 32
    }
}
