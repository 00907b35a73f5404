/*
 * Describes one extension entry as a protobuf-net message: a required action and id, followed by
 * optional type, name, number, contact and visibility fields. Each optional member keeps a
 * nullable backing field. Its getter turns null into a default, its ShouldSerialize method lets
 * protobuf-net skip members that were never assigned, and its Reset method returns the member to
 * that unset state. Instances of this class are collected in the Items list of the extensions
 * response.
 */
using System.ComponentModel;
using ProtoBuf;

namespace MyPhone.Notifications;

[ProtoContract]
public class ExtensionInfo : IExtensible
{
    /// <summary>
    /// Action and Id are required, so both are always written, even when they hold the enum's zero
    /// value or 0.
    /// </summary>
    [ProtoMember(1, IsRequired = true)]
    public ActionType Action { get; set; }

    [ProtoMember(2, IsRequired = true)]
    public int Id { get; set; }

    [ProtoMember(3)]
    [DefaultValue(DnType.None)]
    public DnType Type
    {
        get => __pbn__Type.GetValueOrDefault();
        set => __pbn__Type = value;
    }
    /// <summary>
    /// When this is null, the getter returns default(DnType), which the DefaultValue attribute
    /// names as DnType.None. ShouldSerializeType keeps the field off the wire until a value is
    /// assigned.
    /// </summary>
    private DnType? __pbn__Type;
    public bool ShouldSerializeType() => __pbn__Type.HasValue;
    public void ResetType() => __pbn__Type = null;

    [ProtoMember(4)]
    [DefaultValue("")]
    public string Number
    {
        get => __pbn__Number ?? "";
        set => __pbn__Number = value;
    }
    /// <summary>
    /// Null and empty are different states here. A new instance reads Number as "" and omits the
    /// field. After Number = "" the getter still returns "", but ShouldSerializeNumber is true, so
    /// an empty string is written. Assigning null or calling ResetNumber omits it again. The same
    /// pattern holds for each string member below.
    /// </summary>
    private string __pbn__Number;
    public bool ShouldSerializeNumber() => __pbn__Number != null;
    public void ResetNumber() => __pbn__Number = null;

    [ProtoMember(5)]
    [DefaultValue("")]
    public string FirstName
    {
        get => __pbn__FirstName ?? "";
        set => __pbn__FirstName = value;
    }
    private string __pbn__FirstName;
    public bool ShouldSerializeFirstName() => __pbn__FirstName != null;
    public void ResetFirstName() => __pbn__FirstName = null;

    [ProtoMember(6)]
    [DefaultValue("")]
    public string LastName
    {
        get => __pbn__LastName ?? "";
        set => __pbn__LastName = value;
    }
    private string __pbn__LastName;
    public bool ShouldSerializeLastName() => __pbn__LastName != null;
    public void ResetLastName() => __pbn__LastName = null;

    [ProtoMember(7)]
    [DefaultValue("")]
    public string MobileNumber
    {
        get => __pbn__MobileNumber ?? "";
        set => __pbn__MobileNumber = value;
    }
    private string __pbn__MobileNumber;
    public bool ShouldSerializeMobileNumber() => __pbn__MobileNumber != null;
    public void ResetMobileNumber() => __pbn__MobileNumber = null;

    [ProtoMember(8)]
    [DefaultValue("")]
    public string EmailAddress
    {
        get => __pbn__EmailAddress ?? "";
        set => __pbn__EmailAddress = value;
    }
    private string __pbn__EmailAddress;
    public bool ShouldSerializeEmailAddress() => __pbn__EmailAddress != null;
    public void ResetEmailAddress() => __pbn__EmailAddress = null;

    [ProtoMember(9)]
    [DefaultValue("")]
    public string Other
    {
        get => __pbn__Other ?? "";
        set => __pbn__Other = value;
    }
    private string __pbn__Other;
    public bool ShouldSerializeOther() => __pbn__Other != null;
    public void ResetOther() => __pbn__Other = null;

    [ProtoMember(10)]
    [DefaultValue("")]
    public string ContactImage
    {
        get => __pbn__ContactImage ?? "";
        set => __pbn__ContactImage = value;
    }
    private string __pbn__ContactImage;
    public bool ShouldSerializeContactImage() => __pbn__ContactImage != null;
    public void ResetContactImage() => __pbn__ContactImage = null;

    [ProtoMember(11)]
    public bool HideInPhoneBook
    {
        get => __pbn__HideInPhoneBook.GetValueOrDefault();
        set => __pbn__HideInPhoneBook = value;
    }
    /// <summary>
    /// Nullable, so there are three states. Unset reads as false and is omitted, while an explicit
    /// false or true is written. Use ShouldSerializeHideInPhoneBook, not the getter, to tell unset
    /// apart from false.
    /// </summary>
    private bool? __pbn__HideInPhoneBook;
    public bool ShouldSerializeHideInPhoneBook() => __pbn__HideInPhoneBook.HasValue;
    public void ResetHideInPhoneBook() => __pbn__HideInPhoneBook = null;

    #region IExtensible Members

    /// <summary>
    /// Holds unknown fields kept by protobuf-net during deserialization. It stays null until the
    /// library asks for it with createIfMissing set to true.
    /// </summary>
    private IExtension __pbn__extensionData;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
        return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    #endregion
}
