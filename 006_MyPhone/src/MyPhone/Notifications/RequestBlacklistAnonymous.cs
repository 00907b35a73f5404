/*
 * Protobuf-net request message with a session id, an int ForMinutes, a reason and a member id.
 * Each is optional and tracked for presence through a nullable backing field.
 */
namespace MyPhone.Notifications;

[global::ProtoBuf.ProtoContractAttribute()]
public class RequestBlacklistAnonymous : global::ProtoBuf.IExtensible
{
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// SessionId is marked Obsolete, so code that reads or writes it compiles with a warning. The
    /// serializer still handles tag 1.
    /// </summary>
    private string __pbn__SessionId;
    [global::ProtoBuf.ProtoMemberAttribute(1)]
    [global::System.ComponentModel.DefaultValue("")]
    [global::System.Obsolete]
    public string SessionId
    {
        get => __pbn__SessionId ?? "";
        set => __pbn__SessionId = value;
    }
    public bool ShouldSerializeSessionId() => __pbn__SessionId != null;
    public void ResetSessionId() => __pbn__SessionId = null;

    private int? __pbn__ForMinutes;
    [global::ProtoBuf.ProtoMemberAttribute(2)]
    public int ForMinutes
    {
        // Unset reads as 0. Nothing here checks the range, so negative values are stored and
        // written as given.
        get => __pbn__ForMinutes.GetValueOrDefault();
        set => __pbn__ForMinutes = value;
    }
    /// <summary>
    /// Only presence decides serialization: ForMinutes = 0 is still written because the backing
    /// value is non-null.
    /// </summary>
    public bool ShouldSerializeForMinutes() => __pbn__ForMinutes != null;
    public void ResetForMinutes() => __pbn__ForMinutes = null;

    private string __pbn__Reason;
    [global::ProtoBuf.ProtoMemberAttribute(3)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Reason
    {
        get => __pbn__Reason ?? "";
        set => __pbn__Reason = value;
    }
    public bool ShouldSerializeReason() => __pbn__Reason != null;
    public void ResetReason() => __pbn__Reason = null;

    private string __pbn__MemberGid;
    [global::ProtoBuf.ProtoMemberAttribute(4)]
    [global::System.ComponentModel.DefaultValue("")]
    public string MemberGid
    {
        get => __pbn__MemberGid ?? "";
        set => __pbn__MemberGid = value;
    }
    public bool ShouldSerializeMemberGid() => __pbn__MemberGid != null;
    public void ResetMemberGid() => __pbn__MemberGid = null;
}
