/*
 * Gives the progress states of a CRM request. CRSPreparing is 0, so a default or unset value reads
 * as preparing.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum CrmRequestState
    {
        [global::ProtoBuf.ProtoEnum(Name = @"CRS_Preparing")]
        CRSPreparing = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"CRS_Ready")]
        CRSReady = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"CRS_Error")]
        CRSError = 2
    }
}
