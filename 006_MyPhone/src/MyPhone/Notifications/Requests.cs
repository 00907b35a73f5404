using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;

namespace MyPhone.Notifications;

/// <summary>
/// Request shape whose members are all obsolete. Field numbers 1 to 3 stay reserved by these
/// members.
/// </summary>
[ProtoContract]
public class RequestSendChatMessage : IExtensible
{
    #region IExtensible Member

    private IExtension __pbn__extensionData;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
        return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    #endregion

    private string __pbn__Message;

    [DefaultValue("")]
    [ProtoMember(1)]
    [System.Obsolete]
    public string Message
    {
        get => __pbn__Message ?? "";
        set => __pbn__Message = value;
    }

    /// <summary>
    /// Determines if the Message value has been set
    /// </summary>
    public bool ShouldSerializeMessage() => __pbn__Message != null;

    /// <summary>
    /// Resets the value of the Message member
    /// </summary>
    public void ResetMessage() => __pbn__Message = null;

    /// <summary>
    /// Get-only, never null; decoded recipients are appended to this list.
    /// </summary>
    [ProtoMember(2)]
    [System.Obsolete]
    public List<ChatRecipient> Recipients { get; } = new List<ChatRecipient>();

    private string __pbn__SipFrom;

    [DefaultValue("")]
    [ProtoMember(3)]
    [System.Obsolete]
    public string SipFrom
    {
        get => __pbn__SipFrom ?? "";
        set => __pbn__SipFrom = value;
    }

    /// <summary>
    /// Determines if the SipFrom value has been set
    /// </summary>
    public bool ShouldSerializeSipFrom() => __pbn__SipFrom != null;

    /// <summary>
    /// Resets the value of the SipFrom member
    /// </summary>
    public void ResetSipFrom() => __pbn__SipFrom = null;
}

/// <summary>
/// Sends text to an existing conversation by its numeric id.
/// </summary>
[ProtoContract]
public class RequestSendChatMessageToConversation : IExtensible
{
    #region IExtensible Member

    private IExtension __pbn__extensionData;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
        return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    #endregion

    /// <summary>
    /// Reads as 0 when unset, so an unset id cannot be told apart from 0 without
    /// ShouldSerializeIdConversation.
    /// </summary>
    private int? __pbn__IdConversation;

    [ProtoMember(1)]
    public int IdConversation
    {
        get => __pbn__IdConversation ?? default(int);
        set => __pbn__IdConversation = value;
    }

    /// <summary>
    /// Determines if the IdConversation value has been set
    /// </summary>
    public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;

    /// <summary>
    /// Resets the value of the IdConversation member
    /// </summary>
    public void ResetIdConversation() => __pbn__IdConversation = null;

    private string __pbn__Message;

    [DefaultValue("")]
    [ProtoMember(2)]
    public string Message
    {
        get => __pbn__Message ?? "";
        set => __pbn__Message = value;
    }

    /// <summary>
    /// Determines if the Message value has been set
    /// </summary>
    public bool ShouldSerializeMessage() => __pbn__Message != null;

    /// <summary>
    /// Resets the value of the Message member
    /// </summary>
    public void ResetMessage() => __pbn__Message = null;

    /// <summary>
    /// Leave unset when the message is not a reply; 0 is what an absent reply id reads as.
    /// </summary>
    private int? __pbn__ReplyOnIdMessage;

    /// <summary>
    /// To reply on concrete message
    /// </summary>
    [ProtoMember(3)]
    public int ReplyOnIdMessage
    {
        get => __pbn__ReplyOnIdMessage ?? default(int);
        set => __pbn__ReplyOnIdMessage = value;
    }

    /// <summary>
    /// Determines if the ReplyOnIdMessage value has been set
    /// </summary>
    public bool ShouldSerializeReplyOnIdMessage() => __pbn__ReplyOnIdMessage != null;

    /// <summary>
    /// Resets the value of the ReplyOnIdMessage member
    /// </summary>
    public void ResetReplyOnIdMessage() => __pbn__ReplyOnIdMessage = null;

    private string __pbn__ReplyOnMsgGid;

    /// <summary>
    /// To reply on concrete message msgGid
    /// </summary>
    [DefaultValue("")]
    [ProtoMember(4)]
    public string ReplyOnMsgGid
    {
        get => __pbn__ReplyOnMsgGid ?? "";
        set => __pbn__ReplyOnMsgGid = value;
    }

    /// <summary>
    /// Determines if the ReplyOnMsgGid value has been set
    /// </summary>
    public bool ShouldSerializeReplyOnMsgGid() => __pbn__ReplyOnMsgGid != null;

    /// <summary>
    /// Resets the value of the ReplyOnMsgGid member
    /// </summary>
    public void ResetReplyOnMsgGid() => __pbn__ReplyOnMsgGid = null;
}

/// <summary>
/// Request to send a file into a conversation, with an optional caption text and reply target.
/// </summary>
[ProtoContract]
public class RequestSendChatFile : IExtensible
{
    #region IExtensible Member

    private IExtension __pbn__extensionData;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
        return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    #endregion

    private string __pbn__Name;

    [DefaultValue("")]
    [ProtoMember(1)]
    public string Name
    {
        get => __pbn__Name ?? "";
        set => __pbn__Name = value;
    }

    /// <summary>
    /// Determines if the Name value has been set
    /// </summary>
    public bool ShouldSerializeName() => __pbn__Name != null;

    /// <summary>
    /// Resets the value of the Name member
    /// </summary>
    public void ResetName() => __pbn__Name = null;

    private string __pbn__Party;

    [DefaultValue("")]
    [System.Obsolete]
    [ProtoMember(2)]
    public string Party
    {
        get => __pbn__Party ?? "";
        set => __pbn__Party = value;
    }

    /// <summary>
    /// Determines if the Party value has been set
    /// </summary>
    public bool ShouldSerializeParty() => __pbn__Party != null;

    /// <summary>
    /// Resets the value of the Party member
    /// </summary>
    public void ResetParty() => __pbn__Party = null;

    private int? __pbn__IdConversation;

    [ProtoMember(3)]
    public int IdConversation
    {
        get => __pbn__IdConversation ?? default(int);
        set => __pbn__IdConversation = value;
    }

    /// <summary>
    /// Determines if the IdConversation value has been set
    /// </summary>
    public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;

    /// <summary>
    /// Resets the value of the IdConversation member
    /// </summary>
    public void ResetIdConversation() => __pbn__IdConversation = null;

    /// <summary>
    /// Unset reads as 0; check ShouldSerializeIdSender to see whether a sender was given.
    /// </summary>
    private int? __pbn__IdSender;

    [ProtoMember(4)]
    public int IdSender
    {
        get => __pbn__IdSender ?? default(int);
        set => __pbn__IdSender = value;
    }

    /// <summary>
    /// Determines if the IdSender value has been set
    /// </summary>
    public bool ShouldSerializeIdSender() => __pbn__IdSender != null;

    /// <summary>
    /// Resets the value of the IdSender member
    /// </summary>
    public void ResetIdSender() => __pbn__IdSender = null;

    private string __pbn__Message;

    [DefaultValue("")]
    [ProtoMember(5)]
    public string Message
    {
        get => __pbn__Message ?? "";
        set => __pbn__Message = value;
    }

    /// <summary>
    /// Determines if the Message value has been set
    /// </summary>
    public bool ShouldSerializeMessage() => __pbn__Message != null;

    /// <summary>
    /// Resets the value of the Message member
    /// </summary>
    public void ResetMessage() => __pbn__Message = null;

    private int? __pbn__ReplyOnIdMessage;

    /// <summary>
    /// Reply on concrete message
    /// </summary>
    [ProtoMember(6)]
    public int ReplyOnIdMessage
    {
        get => __pbn__ReplyOnIdMessage ?? default(int);
        set => __pbn__ReplyOnIdMessage = value;
    }

    /// <summary>
    /// Determines if the ReplyOnIdMessage value has been set
    /// </summary>
    public bool ShouldSerializeReplyOnIdMessage() => __pbn__ReplyOnIdMessage != null;

    /// <summary>
    /// Resets the value of the ReplyOnIdMessage member
    /// </summary>
    public void ResetReplyOnIdMessage() => __pbn__ReplyOnIdMessage = null;

    private string __pbn__ReplyOnMsgGid;

    /// <summary>
    /// Reply on concrete message msgGid
    /// </summary>
    [DefaultValue("")]
    [ProtoMember(7)]
    public string ReplyOnMsgGid
    {
        get => __pbn__ReplyOnMsgGid ?? "";
        set => __pbn__ReplyOnMsgGid = value;
    }

    /// <summary>
    /// Determines if the ReplyOnMsgGid value has been set
    /// </summary>
    public bool ShouldSerializeReplyOnMsgGid() => __pbn__ReplyOnMsgGid != null;

    /// <summary>
    /// Resets the value of the ReplyOnMsgGid member
    /// </summary>
    public void ResetReplyOnMsgGid() => __pbn__ReplyOnMsgGid = null;

    /// <summary>
    /// Global id supplied with the request for the new message; "" when none is given.
    /// </summary>
    private string __pbn__MsgGid;

    /// <summary>
    /// Generated message msgGid
    /// </summary>
    [DefaultValue("")]
    [ProtoMember(8)]
    public string MsgGid
    {
        get => __pbn__MsgGid ?? "";
        set => __pbn__MsgGid = value;
    }

    /// <summary>
    /// Determines if the MsgGid value has been set
    /// </summary>
    public bool ShouldSerializeMsgGid() => __pbn__MsgGid != null;

    /// <summary>
    /// Resets the value of the MsgGid member
    /// </summary>
    public void ResetMsgGid() => __pbn__MsgGid = null;
}

/// <summary>
/// Request type whose members are all obsolete; numbers 1 to 4 stay in use by these members.
/// </summary>
[ProtoContract]
public class RequestGetMyMessages : IExtensible
{
    #region IExtensible Member

    private IExtension __pbn__extensionData;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
        return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    #endregion

    private bool? __pbn__OnlyNew;

    [ProtoMember(1)]
    [System.Obsolete]
    public bool OnlyNew
    {
        get => __pbn__OnlyNew ?? default(bool);
        set => __pbn__OnlyNew = value;
    }

    /// <summary>
    /// Determines if the OnlyNew value has been set
    /// </summary>
    public bool ShouldSerializeOnlyNew() => __pbn__OnlyNew != null;

    /// <summary>
    /// Resets the value of the OnlyNew member
    /// </summary>
    public void ResetOnlyNew() => __pbn__OnlyNew = null;

    private string __pbn__FromNumber;

    [DefaultValue("")]
    [ProtoMember(2)]
    [System.Obsolete]
    public string FromNumber
    {
        get => __pbn__FromNumber ?? "";
        set => __pbn__FromNumber = value;
    }

    /// <summary>
    /// Determines if the FromNumber value has been set
    /// </summary>
    public bool ShouldSerializeFromNumber() => __pbn__FromNumber != null;

    /// <summary>
    /// Resets the value of the FromNumber member
    /// </summary>
    public void ResetFromNumber() => __pbn__FromNumber = null;

    private string __pbn__FromBridgeNumber;

    [DefaultValue("")]
    [ProtoMember(3)]
    [System.Obsolete]
    public string FromBridgeNumber
    {
        get => __pbn__FromBridgeNumber ?? "";
        set => __pbn__FromBridgeNumber = value;
    }

    /// <summary>
    /// Determines if the FromBridgeNumber value has been set
    /// </summary>
    public bool ShouldSerializeFromBridgeNumber() => __pbn__FromBridgeNumber != null;

    /// <summary>
    /// Resets the value of the FromBridgeNumber member
    /// </summary>
    public void ResetFromBridgeNumber() => __pbn__FromBridgeNumber = null;

    /// <summary>
    /// Plain DateTime with no presence flag; unassigned means DateTime.MinValue.
    /// </summary>
    [ProtoMember(4)]
    [System.Obsolete]
    public global::MyPhone.Notifications.DateTime StartingFrom { get; set; }
}

/// <summary>
/// Pages backwards through a conversation: Count caps the number of messages and StartFromId is the
/// point to start from.
/// </summary>
[ProtoContract]
public class RequestGetMyLastMessages : IExtensible
{
    #region IExtensible Member

    private IExtension __pbn__extensionData;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
        return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    #endregion

    private string __pbn__Party;

    [DefaultValue("")]
    [System.Obsolete]
    [ProtoMember(1)]
    public string Party
    {
        get => __pbn__Party ?? "";
        set => __pbn__Party = value;
    }

    /// <summary>
    /// Determines if the Party value has been set
    /// </summary>
    public bool ShouldSerializeParty() => __pbn__Party != null;

    /// <summary>
    /// Resets the value of the Party member
    /// </summary>
    public void ResetParty() => __pbn__Party = null;

    /// <summary>
    /// Unset reads as 0, which would ask for zero messages; set it explicitly.
    /// </summary>
    private int? __pbn__Count;

    /// <summary>
    /// How many last messages we request - max
    /// </summary>
    [ProtoMember(2)]
    public int Count
    {
        get => __pbn__Count ?? default(int);
        set => __pbn__Count = value;
    }

    /// <summary>
    /// Determines if the Count value has been set
    /// </summary>
    public bool ShouldSerializeCount() => __pbn__Count != null;

    /// <summary>
    /// Resets the value of the Count member
    /// </summary>
    public void ResetCount() => __pbn__Count = null;

    /// <summary>
    /// 0 is what an unset start id reads as; check ShouldSerializeStartFromId to tell whether it
    /// was sent.
    /// </summary>
    private int? __pbn__StartFromId;

    /// <summary>
    /// Starts from ID to go back in the message list
    /// </summary>
    [ProtoMember(3)]
    public int StartFromId
    {
        get => __pbn__StartFromId ?? default(int);
        set => __pbn__StartFromId = value;
    }

    /// <summary>
    /// Determines if the StartFromId value has been set
    /// </summary>
    public bool ShouldSerializeStartFromId() => __pbn__StartFromId != null;

    /// <summary>
    /// Resets the value of the StartFromId member
    /// </summary>
    public void ResetStartFromId() => __pbn__StartFromId = null;

    private int? __pbn__IdConversation;

    [ProtoMember(4)]
    public int IdConversation
    {
        get => __pbn__IdConversation ?? default(int);
        set => __pbn__IdConversation = value;
    }

    /// <summary>
    /// Determines if the IdConversation value has been set
    /// </summary>
    public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;

    /// <summary>
    /// Resets the value of the IdConversation member
    /// </summary>
    public void ResetIdConversation() => __pbn__IdConversation = null;
}

[ProtoContract]
public class RequestGetMessages : IExtensible
{
    #region IExtensible Member

    private IExtension __pbn__extensionData;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
        return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    #endregion

    /// <summary>
    /// May be null: protobuf-net leaves it null when no ids are on the wire, so readers must handle
    /// both null and an empty array.
    /// </summary>
    [ProtoMember(1)]
    public int[] Ids { get; set; }
}
