/*
 * Protobuf-net response message with one optional string under tag 1.
 */
namespace MyPhone.Notifications;

[global::ProtoBuf.ProtoContractAttribute()]
public class ResponseOneTimeLogin : global::ProtoBuf.IExtensible
{
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// Token is marked Obsolete, so using the property raises a compiler warning. The serializer
    /// still reads and writes tag 1, and an unset value reads as "".
    /// </summary>
    private string __pbn__Token;
    [global::ProtoBuf.ProtoMemberAttribute(1)]
    [global::System.ComponentModel.DefaultValue("")]
    [global::System.Obsolete]
    public string Token
    {
        get => __pbn__Token ?? "";
        set => __pbn__Token = value;
    }
    public bool ShouldSerializeToken() => __pbn__Token != null;
    public void ResetToken() => __pbn__Token = null;
}
