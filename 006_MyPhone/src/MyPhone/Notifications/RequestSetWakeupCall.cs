/*
 * Protobuf-net request message pairing an optional TargetExtension string under tag 1 with a
 * nested timestamp under tag 2. The timestamp uses the project's own DateTime message type rather
 * than System.DateTime.
 */
namespace MyPhone.Notifications;

[global::ProtoBuf.ProtoContractAttribute()]
public class RequestSetWakeupCall : global::ProtoBuf.IExtensible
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
    public bool ShouldSerializeTargetExtension() => __pbn__TargetExtension != null;
    public void ResetTargetExtension() => __pbn__TargetExtension = null;

    /// <summary>
    /// No presence flag and no default instance. When stays null until assigned, and a null value
    /// is not written.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(2)]
    public global::MyPhone.Notifications.DateTime When { get; set; }
}
