/*
 * Protobuf-net request message with one optional string, TargetExtension, under tag 1. The getter
 * returns "" for an unset value, and ShouldSerializeTargetExtension lets the serializer omit it.
 */
namespace MyPhone.Notifications;

[global::ProtoBuf.ProtoContractAttribute()]
public class RequestCleanExtension : global::ProtoBuf.IExtensible
{
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    private string __pbn__TargetExtension;
    [global::ProtoBuf.ProtoMemberAttribute(1)]
    [global::System.ComponentModel.DefaultValue("")]
    public string TargetExtension
    {
        get => __pbn__TargetExtension ?? "";
        set => __pbn__TargetExtension = value;
    }
    /// <summary>
    /// Returns false only for null, so an empty string that was assigned is still sent.
    /// </summary>
    public bool ShouldSerializeTargetExtension() => __pbn__TargetExtension != null;
    public void ResetTargetExtension() => __pbn__TargetExtension = null;
}
