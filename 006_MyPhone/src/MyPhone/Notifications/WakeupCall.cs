/*
 * Protobuf-net message used as the element of ResponseWakeupCalls. It holds an ExtensionNumber
 * string, a When timestamp of the project's DateTime message type and a Status string.
 */
namespace MyPhone.Notifications;

[global::ProtoBuf.ProtoContractAttribute()]
public class WakeupCall : global::ProtoBuf.IExtensible
{
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    private string __pbn__ExtensionNumber;
    [global::ProtoBuf.ProtoMemberAttribute(1)]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExtensionNumber
    {
        get => __pbn__ExtensionNumber ?? "";
        set => __pbn__ExtensionNumber = value;
    }
    public bool ShouldSerializeExtensionNumber() => __pbn__ExtensionNumber != null;
    public void ResetExtensionNumber() => __pbn__ExtensionNumber = null;

    /// <summary>
    /// A plain reference with no presence tracking. It is null on a decoded entry whose tag 2 was
    /// absent.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(2)]
    public global::MyPhone.Notifications.DateTime When { get; set; }

    private string __pbn__Status;
    [global::ProtoBuf.ProtoMemberAttribute(3)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Status
    {
        // Null reads as "", so an absent status and an empty one look the same to callers.
        get => __pbn__Status ?? "";
        set => __pbn__Status = value;
    }
    public bool ShouldSerializeStatus() => __pbn__Status != null;
    public void ResetStatus() => __pbn__Status = null;
}
