using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace MyPhone.Notifications;

/// <summary>
/// Protobuf contract for one chat message. Field numbers are the wire identity, so a member's
/// number must never be changed or reused. Obsolete members keep their numbers so older peers still
/// parse.
/// </summary>
[ProtoContract]
public class ChatMessage : IExtensible
{
    #region IExtensible Member

    /// <summary>
    /// Holds fields that this contract does not declare, so unknown data from a newer peer is kept
    /// and written back out on reserialisation.
    /// </summary>
    private IExtension __pbn__extensionData;

    /// <summary>
    /// Explicit interface implementation used by protobuf-net. It creates the extension store
    /// lazily, only when asked to.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
        return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    #endregion

    /// <summary>
    /// Null means "not set". The getter reports 0 for both unset and an explicit 0, so use
    /// ShouldSerializeId to tell them apart.
    /// </summary>
    private int? __pbn__Id;

    /// <summary>
    /// ID of our message
    /// </summary>
    [ProtoMember(1)]
    public int Id
    {
        // Unset reads as 0, so a message that was never assigned an Id looks like Id 0.
        get => __pbn__Id ?? default(int);
        set => __pbn__Id = value;
    }

    /// <summary>
    /// Determines if the Id value has been set
    /// </summary>
    public bool ShouldSerializeId() => __pbn__Id != null;

    /// <summary>
    /// Resets the value of the Id member
    /// </summary>
    public void ResetId() => __pbn__Id = null;

    /// <summary>
    /// Null backing field plus ShouldSerialize keeps the field off the wire until it is assigned,
    /// even if it is assigned an empty string.
    /// </summary>
    private string __pbn__SenderNumber;

    /// <summary>
    /// Sender Number - obsolete
    /// </summary>
    [DefaultValue("")]
    [System.Obsolete]
    [ProtoMember(2)]
    public string SenderNumber
    {
        // Never returns null, so callers can use the value without a null check; an unset value
        // and "" read the same.
        get => __pbn__SenderNumber ?? "";
        set => __pbn__SenderNumber = value;
    }

    /// <summary>
    /// Determines if the SenderNumber value has been set
    /// </summary>
    public bool ShouldSerializeSenderNumber() => __pbn__SenderNumber != null;

    /// <summary>
    /// Resets the value of the SenderNumber member
    /// </summary>
    public void ResetSenderNumber() => __pbn__SenderNumber = null;

    private string __pbn__SenderName;

    /// <summary>
    /// SenderName - obsolete
    /// </summary>
    [DefaultValue("")]
    [System.Obsolete]
    [ProtoMember(3)]
    public string SenderName
    {
        get => __pbn__SenderName ?? "";
        set => __pbn__SenderName = value;
    }

    /// <summary>
    /// Determines if the SenderName value has been set
    /// </summary>
    public bool ShouldSerializeSenderName() => __pbn__SenderName != null;

    /// <summary>
    /// Resets the value of the SenderName member
    /// </summary>
    public void ResetSenderName() => __pbn__SenderName = null;

    private string __pbn__SenderBridgeNumber;

    /// <summary>
    /// SenderBridgeNumber - obsolete
    /// </summary>
    [DefaultValue("")]
    [System.Obsolete]
    [ProtoMember(4)]
    public string SenderBridgeNumber
    {
        get => __pbn__SenderBridgeNumber ?? "";
        set => __pbn__SenderBridgeNumber = value;
    }

    /// <summary>
    /// Determines if the SenderBridgeNumber value has been set
    /// </summary>
    public bool ShouldSerializeSenderBridgeNumber() => __pbn__SenderBridgeNumber != null;

    /// <summary>
    /// Resets the value of the SenderBridgeNumber member
    /// </summary>
    public void ResetSenderBridgeNumber() => __pbn__SenderBridgeNumber = null;

    /// <summary>
    /// Recipients - obsolete
    /// </summary>
    [System.Obsolete]
    [ProtoMember(5)]
    public ChatRecipient Recipient { get; set; }

    private string __pbn__Message;

    /// <summary>
    /// Message content. Can be multiline.
    /// </summary>
    [DefaultValue("")]
    [ProtoMember(6)]
    public string Message
    {
        // Reads as "" when unset. Setting "" explicitly still marks the field as present, because
        // the backing field is then non-null.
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
    /// When was this message sent or received 
    /// </summary>
    [ProtoMember(7)]
    public global::MyPhone.Notifications.DateTime Time { get; set; }

    private bool? __pbn__IsNew;

    /// <summary>
    /// Flag determining whether the messages is already picked up client-side.
    /// </summary>
    [ProtoMember(8)]
    public bool IsNew
    {
        // False is both the default and the unset value; use ShouldSerializeIsNew to detect
        // whether the flag was sent at all.
        get => __pbn__IsNew ?? default(bool);
        set => __pbn__IsNew = value;
    }

    /// <summary>
    /// Determines if the IsNew value has been set
    /// </summary>
    public bool ShouldSerializeIsNew() => __pbn__IsNew != null;

    /// <summary>
    /// Resets the value of the IsNew member
    /// </summary>
    public void ResetIsNew() => __pbn__IsNew = null;

    private string __pbn__Party;

    /// <summary>
    /// Telephone number of the person - obsolete
    /// </summary>
    [DefaultValue("")]
    [System.Obsolete]
    [ProtoMember(9)]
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

    private string __pbn__PartyNew;

    /// <summary>
    /// Telephone number of the person - obsolete
    /// </summary>
    [DefaultValue("")]
    [System.Obsolete]
    [ProtoMember(10)]
    public string PartyNew
    {
        get => __pbn__PartyNew ?? "";
        set => __pbn__PartyNew = value;
    }

    /// <summary>
    /// Determines if the PartyNew value has been set
    /// </summary>
    public bool ShouldSerializePartyNew() => __pbn__PartyNew != null;

    /// <summary>
    /// Resets the value of the PartyNew member
    /// </summary>
    public void ResetPartyNew() => __pbn__PartyNew = null;

    /// <summary>
    /// May be null when the message carries no attachment; readers must check before using it.
    /// </summary>
    [ProtoMember(11)]
    public ChatFile File { get; set; }

    private bool? __pbn__IsAnonymousActive;

    [System.Obsolete]
    [ProtoMember(12)]
    public bool IsAnonymousActive
    {
        get => __pbn__IsAnonymousActive ?? default(bool);
        set => __pbn__IsAnonymousActive = value;
    }

    /// <summary>
    /// Determines if the IsAnonymousActive value has been set
    /// </summary>
    public bool ShouldSerializeIsAnonymousActive() => __pbn__IsAnonymousActive != null;

    /// <summary>
    /// Resets the value of the IsAnonymousActive member
    /// </summary>
    public void ResetIsAnonymousActive() => __pbn__IsAnonymousActive = null;

    /// <summary>
    /// 0 is what an unset conversation id reads as, so 0 cannot be told apart from "not specified"
    /// without ShouldSerializeIdConversation.
    /// </summary>
    private int? __pbn__IdConversation;

    [ProtoMember(13)]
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
    /// Get-only and initialised here, so it is never null. protobuf-net appends decoded items into
    /// this same list instead of replacing it.
    /// </summary>
    [ProtoMember(14)]
    public List<ChatRecipientRef> Recipients { get; } = new List<ChatRecipientRef>();

    /// <summary>
    /// Unset reads as CMTNormal. The DefaultValue attribute matches the getter's fallback, which
    /// keeps serialisation and reading consistent.
    /// </summary>
    private ChatMessageType? __pbn__MessageType;

    [ProtoMember(15)]
    [DefaultValue(ChatMessageType.CMTNormal)]
    public ChatMessageType MessageType
    {
        get => __pbn__MessageType ?? ChatMessageType.CMTNormal;
        set => __pbn__MessageType = value;
    }

    /// <summary>
    /// Determines if the MessageType value has been set
    /// </summary>
    public bool ShouldSerializeMessageType() => __pbn__MessageType != null;

    /// <summary>
    /// Resets the value of the MessageType member
    /// </summary>
    public void ResetMessageType() => __pbn__MessageType = null;

    /// <summary>
    /// Empty string means "no global id", the same as unset when reading.
    /// </summary>
    private string __pbn__MsgGid;

    [DefaultValue("")]
    [ProtoMember(16)]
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

    private string __pbn__CnvGid;

    [DefaultValue("")]
    [ProtoMember(17)]
    public string CnvGid
    {
        get => __pbn__CnvGid ?? "";
        set => __pbn__CnvGid = value;
    }

    /// <summary>
    /// Determines if the CnvGid value has been set
    /// </summary>
    public bool ShouldSerializeCnvGid() => __pbn__CnvGid != null;

    /// <summary>
    /// Resets the value of the CnvGid member
    /// </summary>
    public void ResetCnvGid() => __pbn__CnvGid = null;

    private string __pbn__Param;

    [DefaultValue("")]
    [ProtoMember(18)]
    public string Param
    {
        get => __pbn__Param ?? "";
        set => __pbn__Param = value;
    }

    /// <summary>
    /// Determines if the Param value has been set
    /// </summary>
    public bool ShouldSerializeParam() => __pbn__Param != null;

    /// <summary>
    /// Resets the value of the Param member
    /// </summary>
    public void ResetParam() => __pbn__Param = null;

    /// <summary>
    /// 0 means "not a reply" unless ShouldSerializeReplyOnIdMessage shows an explicit 0 was sent.
    /// </summary>
    private int? __pbn__ReplyOnIdMessage;

    /// <summary>
    /// Reply on concrete message
    /// </summary>
    [ProtoMember(19)]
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

    /// <summary>
    /// Goes with ReplyOnIdMessage as the global-id form of the reply target; "" when not a reply.
    /// </summary>
    private string __pbn__ReplyOnMsgGid;

    /// <summary>
    /// Reply on concrete message msgGid
    /// </summary>
    [DefaultValue("")]
    [ProtoMember(20)]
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
    /// Plain DateTime with no presence flag, so an unedited message carries DateTime.MinValue
    /// rather than "absent".
    /// </summary>
    [ProtoMember(21)]
    public DateTime EditedAt { get; set; }

    /// <summary>
    /// Forward info if Forwarded
    /// </summary>
    [ProtoMember(22)]
    public ForwardInfo Forwarded { get; set; }
}
