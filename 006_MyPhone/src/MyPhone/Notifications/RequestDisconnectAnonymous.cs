/*
 * Protobuf-net request message with an optional session id string and an optional boolean. Both
 * are tracked for presence, so the serializer writes only fields that were assigned.
 */
namespace MyPhone.Notifications;

[global::ProtoBuf.ProtoContractAttribute()]
public class RequestDisconnectAnonymous : global::ProtoBuf.IExtensible
{
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    private string __pbn__SessionId;
    [global::ProtoBuf.ProtoMemberAttribute(1)]
    [global::System.ComponentModel.DefaultValue("")]
    public string SessionId
    {
        // Null reads as "", so an empty SessionId may mean unset or sent empty.
        get => __pbn__SessionId ?? "";
        set => __pbn__SessionId = value;
    }
    public bool ShouldSerializeSessionId() => __pbn__SessionId != null;
    public void ResetSessionId() => __pbn__SessionId = null;

    private bool? __pbn__IsHandled;
    [global::ProtoBuf.ProtoMemberAttribute(2)]
    public bool IsHandled
    {
        // Unset reads as false, the same as an explicit false. ShouldSerializeIsHandled is the
        // only way to tell them apart.
        get => __pbn__IsHandled.GetValueOrDefault();
        set => __pbn__IsHandled = value;
    }
    public bool ShouldSerializeIsHandled() => __pbn__IsHandled != null;
    public void ResetIsHandled() => __pbn__IsHandled = null;
}
