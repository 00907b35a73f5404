/*
 * Protobuf-net request message carrying a target extension plus first name, last name, email and
 * mobile strings under tags 1 to 5. Each string field stores null until set, reads back as "" when
 * null, and is written only when its ShouldSerialize method sees a non-null value. A receiver can
 * therefore tell an omitted field from one sent empty.
 */
namespace MyPhone.Notifications;

[global::ProtoBuf.ProtoContractAttribute()]
public class RequestAssignExtension : global::ProtoBuf.IExtensible
{
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// Kept as a string, so leading zeros or non-digit characters pass through unchanged.
    /// </summary>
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

    private string __pbn__FirstName;
    [global::ProtoBuf.ProtoMemberAttribute(2)]
    [global::System.ComponentModel.DefaultValue("")]
    public string FirstName
    {
        get => __pbn__FirstName ?? "";
        set => __pbn__FirstName = value;
    }
    /// <summary>
    /// Example: assigning FirstName = "" makes this return true and tag 2 is sent empty. Calling
    /// ResetFirstName makes it return false and tag 2 is left out.
    /// </summary>
    public bool ShouldSerializeFirstName() => __pbn__FirstName != null;
    public void ResetFirstName() => __pbn__FirstName = null;

    private string __pbn__LastName;
    [global::ProtoBuf.ProtoMemberAttribute(3)]
    [global::System.ComponentModel.DefaultValue("")]
    public string LastName
    {
        get => __pbn__LastName ?? "";
        set => __pbn__LastName = value;
    }
    public bool ShouldSerializeLastName() => __pbn__LastName != null;
    public void ResetLastName() => __pbn__LastName = null;

    private string __pbn__Email;
    [global::ProtoBuf.ProtoMemberAttribute(4)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Email
    {
        get => __pbn__Email ?? "";
        set => __pbn__Email = value;
    }
    public bool ShouldSerializeEmail() => __pbn__Email != null;
    public void ResetEmail() => __pbn__Email = null;

    private string __pbn__Mobile;
    [global::ProtoBuf.ProtoMemberAttribute(5)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Mobile
    {
        get => __pbn__Mobile ?? "";
        set => __pbn__Mobile = value;
    }
    public bool ShouldSerializeMobile() => __pbn__Mobile != null;
    public void ResetMobile() => __pbn__Mobile = null;
}
