/*
 * Protobuf-net message describing one participant: a DnType value, four optional strings and a
 * nested Contact under tags 2 to 7. The tag numbers, not the property names, identify fields on
 * the wire, so changing them breaks data already stored or exchanged. Scalar fields track presence
 * through nullable backing fields. The Contact is a plain reference, written only when it is not
 * null.
 */
namespace MyPhone.Notifications;

[global::ProtoBuf.ProtoContractAttribute()]
public class RecordingParticipant : global::ProtoBuf.IExtensible
{
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    private global::MyPhone.Notifications.DnType? __pbn__DNType;
    [global::ProtoBuf.ProtoMemberAttribute(2)]
    [global::System.ComponentModel.DefaultValue(global::MyPhone.Notifications.DnType.None)]
    public global::MyPhone.Notifications.DnType DNType
    {
        // When unset, GetValueOrDefault returns default(DnType), the enum's zero value.
        get => __pbn__DNType.GetValueOrDefault();
        set => __pbn__DNType = value;
    }
    public bool ShouldSerializeDNType() => __pbn__DNType != null;
    public void ResetDNType() => __pbn__DNType = null;

    private string __pbn__Dn;
    /// <summary>
    /// The Name argument sets the contract field name to DN while the C# property stays Dn. The
    /// wire uses only tag 3.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(3, Name = @"DN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Dn
    {
        get => __pbn__Dn ?? "";
        set => __pbn__Dn = value;
    }
    public bool ShouldSerializeDn() => __pbn__Dn != null;
    public void ResetDn() => __pbn__Dn = null;

    private string __pbn__CallerId;
    [global::ProtoBuf.ProtoMemberAttribute(4)]
    [global::System.ComponentModel.DefaultValue("")]
    public string CallerId
    {
        get => __pbn__CallerId ?? "";
        set => __pbn__CallerId = value;
    }
    public bool ShouldSerializeCallerId() => __pbn__CallerId != null;
    public void ResetCallerId() => __pbn__CallerId = null;

    private string __pbn__DNName;
    [global::ProtoBuf.ProtoMemberAttribute(5)]
    [global::System.ComponentModel.DefaultValue("")]
    public string DNName
    {
        // Null reads as "". ShouldSerializeDNName is the way to tell whether a name was actually
        // provided.
        get => __pbn__DNName ?? "";
        set => __pbn__DNName = value;
    }
    public bool ShouldSerializeDNName() => __pbn__DNName != null;
    public void ResetDNName() => __pbn__DNName = null;

    private string __pbn__DidNumber;
    [global::ProtoBuf.ProtoMemberAttribute(6)]
    [global::System.ComponentModel.DefaultValue("")]
    public string DidNumber
    {
        get => __pbn__DidNumber ?? "";
        set => __pbn__DidNumber = value;
    }
    public bool ShouldSerializeDidNumber() => __pbn__DidNumber != null;
    public void ResetDidNumber() => __pbn__DidNumber = null;

    /// <summary>
    /// Left null unless assigned. A null reference is not written, so a reader gets null back for
    /// an absent contact.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(7)]
    public global::MyPhone.Notifications.Contact CallerContact { get; set; }

}
