/*
 * Protobuf-net message carrying one optional boolean under tag 1. Its nullable backing field lets
 * the serializer omit the value until it is set.
 */
namespace MyPhone.Notifications;

[global::ProtoBuf.ProtoContractAttribute()]
public class NotificationC2CState : global::ProtoBuf.IExtensible
{
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    private bool? __pbn__Connected;
    [global::ProtoBuf.ProtoMemberAttribute(1)]
    public bool Connected
    {
        // Unset reads as false. Setting false still marks the field present, so
        // ShouldSerializeConnected returns true and tag 1 is written.
        get => __pbn__Connected.GetValueOrDefault();
        set => __pbn__Connected = value;
    }
    public bool ShouldSerializeConnected() => __pbn__Connected != null;
    public void ResetConnected() => __pbn__Connected = null;
}
