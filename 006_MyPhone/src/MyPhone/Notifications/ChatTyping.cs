/*
 * Defines a protobuf-net message with six tagged fields: four strings and two ints. Each field
 * keeps a nullable backing value so the class can tell an unset field from one set to its default.
 * The getters hide that difference by returning "" or 0. The ShouldSerialize methods let the
 * serializer skip unset fields, and the Reset methods return a field to unset. Fields on the wire
 * that match no tag are kept in the extension object.
 */
namespace MyPhone.Notifications;

[global::ProtoBuf.ProtoContractAttribute()]
public class ChatTyping : global::ProtoBuf.IExtensible
{
    /// <summary>
    /// Holds wire fields that match no tag here. GetExtensionObject creates it on demand when
    /// createIfMissing is true, so it stays null until needed.
    /// </summary>
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    private string __pbn__Party;
    [global::ProtoBuf.ProtoMemberAttribute(1)]
    [global::System.ComponentModel.DefaultValue("")]
    [global::System.Obsolete]
    public string Party
    {
        // A null backing field reads as "", so callers never see null. For example, after
        // ResetParty the getter returns "" and ShouldSerializeParty returns false.
        get => __pbn__Party ?? "";
        set => __pbn__Party = value;
    }
    /// <summary>
    /// protobuf-net calls this by name. An empty string that was assigned still counts as set and
    /// is written; only null is skipped.
    /// </summary>
    public bool ShouldSerializeParty() => __pbn__Party != null;
    public void ResetParty() => __pbn__Party = null;

    private string __pbn__User;
    [global::ProtoBuf.ProtoMemberAttribute(2)]
    [global::System.ComponentModel.DefaultValue("")]
    public string User
    {
        get => __pbn__User ?? "";
        set => __pbn__User = value;
    }
    public bool ShouldSerializeUser() => __pbn__User != null;
    public void ResetUser() => __pbn__User = null;

    private int? __pbn__IdConversation;
    [global::ProtoBuf.ProtoMemberAttribute(3)]
    public int IdConversation
    {
        // Unset reads as 0, so a stored 0 and an unset field look the same here. Only
        // ShouldSerializeIdConversation tells them apart.
        get => __pbn__IdConversation.GetValueOrDefault();
        set => __pbn__IdConversation = value;
    }
    public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;
    public void ResetIdConversation() => __pbn__IdConversation = null;

    private int? __pbn__IdRecipient;
    [global::ProtoBuf.ProtoMemberAttribute(4)]
    public int IdRecipient
    {
        get => __pbn__IdRecipient.GetValueOrDefault();
        set => __pbn__IdRecipient = value;
    }
    public bool ShouldSerializeIdRecipient() => __pbn__IdRecipient != null;
    public void ResetIdRecipient() => __pbn__IdRecipient = null;

    private string __pbn__CnvGid;
    [global::ProtoBuf.ProtoMemberAttribute(5)]
    [global::System.ComponentModel.DefaultValue("")]
    public string CnvGid
    {
        get => __pbn__CnvGid ?? "";
        set => __pbn__CnvGid = value;
    }
    public bool ShouldSerializeCnvGid() => __pbn__CnvGid != null;
    public void ResetCnvGid() => __pbn__CnvGid = null;

    private string __pbn__MemberGid;
    [global::ProtoBuf.ProtoMemberAttribute(6)]
    [global::System.ComponentModel.DefaultValue("")]
    public string MemberGid
    {
        get => __pbn__MemberGid ?? "";
        set => __pbn__MemberGid = value;
    }
    public bool ShouldSerializeMemberGid() => __pbn__MemberGid != null;
    public void ResetMemberGid() => __pbn__MemberGid = null;
}
