/*
 * Protobuf-net request message holding an int array under tag 1 and an optional string under tag
 * 2.
 */
namespace MyPhone.Notifications;

[global::ProtoBuf.ProtoContractAttribute()]
public class RequestContactsByRef : global::ProtoBuf.IExtensible
{
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// A plain array with no presence flag, and it is not allocated on construction. Null or an
    /// empty array writes no tag 1 values, and readers must handle null.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(1)]
    public int[] IntRefs { get; set; }

    private string __pbn__StrRefs;
    [global::ProtoBuf.ProtoMemberAttribute(2)]
    [global::System.ComponentModel.DefaultValue("")]
    public string StrRefs
    {
        get => __pbn__StrRefs ?? "";
        set => __pbn__StrRefs = value;
    }
    public bool ShouldSerializeStrRefs() => __pbn__StrRefs != null;
    public void ResetStrRefs() => __pbn__StrRefs = null;
}
