/*
 * Defines protobuf-net message contracts for chat conversations, voice mail and call control:
 * requests, responses and notifications exchanged in the notifications protocol. Each class only
 * holds data. Optional scalar and string fields keep a nullable backing field, so an unassigned
 * value can be told apart from one set to 0, false or an empty string. Each such field has a
 * getter that substitutes that default, a ShouldSerialize method that protobuf-net consults before
 * writing the field, and a Reset method that makes it unassigned again. Required fields use plain
 * backing fields or auto-properties and are written on every serialization. Every class implements
 * IExtensible, so fields this contract does not declare are kept in a private extension object and
 * written out again.
 */
using MyPhone.Notifications;
using ProtoBuf;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
namespace MyPhone.Notifications {
/// <summary>Holds the definition of a chat conversation or a group chat</summary>
[global::ProtoBuf.ProtoContract()]
  public class ChatPartyInfo : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Stays null until Party is assigned or read from the wire. Null is the state
    /// ShouldSerializeParty tests, so the empty string from the getter is only a read-side
    /// substitute and never reaches the wire by itself.
    /// </summary>
    private string __pbn__Party;
    /// <summary>
    /// Tag 1 on the wire. ObsoleteAttribute only affects code that refers to Party; protobuf-net
    /// still reads and writes this member because the ProtoMember attribute remains.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1), global::System.ComponentModel.DefaultValue("")]
    [global::System.ObsoleteAttribute]
    public string Party {
      get { return __pbn__Party ?? ""; }
      // Assigning null through the setter has the same effect as calling ResetParty.
      set { __pbn__Party = value; }
    }
    /// <summary>
    /// protobuf-net finds this method by its name and consults it before writing tag 1. It returns
    /// false only while the backing field is null.
    /// </summary>
    public bool ShouldSerializeParty() => __pbn__Party != null;
    /// <summary>
    /// Returns Party to the unassigned state. Afterwards the getter yields an empty string and
    /// ShouldSerializeParty is false.
    /// </summary>
    public void ResetParty() => __pbn__Party = null;

    /// <summary>
    /// Getter-only list that is created empty, so it is never null. Each tag-2 entry read from the
    /// wire is added to this instance, so callers add or clear items rather than replace the list.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2)]
    public global::System.Collections.Generic.List<ChatRecipientEx> Recipients { get; } = new global::System.Collections.Generic.List<ChatRecipientEx>();
    /// <summary>
    /// Nullable so that an unsent flag can be told apart from false. IsExternal reads false in both
    /// cases, so ShouldSerializeIsExternal is the only presence test.
    /// </summary>
    private bool? __pbn__IsExternal;

    /// <summary>Indicates, if this is an external chat that has been forwarded to our extension</summary>
    [global::ProtoBuf.ProtoMember(3)]
    public bool IsExternal {
      get { return __pbn__IsExternal ?? default; }
      set { __pbn__IsExternal = value; }
    }
    public bool ShouldSerializeIsExternal() => __pbn__IsExternal != null;
    public void ResetIsExternal() => __pbn__IsExternal = null;

    /// <summary>
    /// Example: if a peer sends IdConversation = 0, the property reads 0 and
    /// ShouldSerializeIdConversation is true. If tag 4 is absent, it also reads 0 but
    /// ShouldSerializeIdConversation is false, which is the only way to tell the two apart.
    /// </summary>
    private int? __pbn__IdConversation;

    /// <summary>A per-Client unique identifier for the conversation. On the mobile client, every new conversation gets the maximum unused id under the condition that 0 <= id < 100000000 (decimal)</summary>
    [global::ProtoBuf.ProtoMember(4)]
    public int IdConversation {
      get { return __pbn__IdConversation ?? default; }
      set { __pbn__IdConversation = value; }
    }
    public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;
    public void ResetIdConversation() => __pbn__IdConversation = null;

    /// <summary>
    /// Same presence pattern as IsExternal: unset and false both read false, and
    /// ShouldSerializeIsArchived distinguishes them.
    /// </summary>
    private bool? __pbn__IsArchived;

    /// <summary>Is this chat considered "archived" ? Then clients may choose to not automatically display it upon messages, instead they may have a button "load more chats". If you archive a chat with a person, the person should automatically show up in your "Recents" list in the softphone</summary>
    [global::ProtoBuf.ProtoMember(5)]
    public bool IsArchived {
      get { return __pbn__IsArchived ?? default; }
      set { __pbn__IsArchived = value; }
    }
    public bool ShouldSerializeIsArchived() => __pbn__IsArchived != null;
    public void ResetIsArchived() => __pbn__IsArchived = null;

    /// <summary>
    /// The getter turns an unset value into an empty string, so display code never receives null
    /// from PrivateName or PublicName.
    /// </summary>
    private string __pbn__PrivateName;

    /// <summary>Sub-title for the chat view; in the mobile client usually contains <c>Display name of Recp1, Display name of Recp2</c></summary>
    [global::ProtoBuf.ProtoMember(6), global::System.ComponentModel.DefaultValue("")]
    public string PrivateName {
      get { return __pbn__PrivateName ?? ""; }
      set { __pbn__PrivateName = value; }
    }
    public bool ShouldSerializePrivateName() => __pbn__PrivateName != null;
    public void ResetPrivateName() => __pbn__PrivateName = null;

    /// <summary>
    /// An empty QueueNo or QueueName may mean either unassigned or explicitly empty.
    /// ShouldSerializeQueueNo and ShouldSerializeQueueName tell the two cases apart.
    /// </summary>
    private string __pbn__QueueNo;

    /// <summary>Queue number if this is a queue chat</summary>
    [global::ProtoBuf.ProtoMember(7), global::System.ComponentModel.DefaultValue("")]
    public string QueueNo {
      get { return __pbn__QueueNo ?? ""; }
      set { __pbn__QueueNo = value; }
    }
    public bool ShouldSerializeQueueNo() => __pbn__QueueNo != null;
    public void ResetQueueNo() => __pbn__QueueNo = null;

    private string __pbn__QueueName;

    /// <summary>Queue name if this is a queue chat</summary>
    [global::ProtoBuf.ProtoMember(8), global::System.ComponentModel.DefaultValue("")]
    public string QueueName {
      get { return __pbn__QueueName ?? ""; }
      set { __pbn__QueueName = value; }
    }
    public bool ShouldSerializeQueueName() => __pbn__QueueName != null;
    public void ResetQueueName() => __pbn__QueueName = null;

    private string __pbn__PublicName;

    /// <summary>Title for the chat view; in the mobile client usually the chat partner's display name</summary>
    [global::ProtoBuf.ProtoMember(9), global::System.ComponentModel.DefaultValue("")]
    public string PublicName {
      get { return __pbn__PublicName ?? ""; }
      set { __pbn__PublicName = value; }
    }
    public bool ShouldSerializePublicName() => __pbn__PublicName != null;
    public void ResetPublicName() => __pbn__PublicName = null;

    /// <summary>Agent that took over the chat (in case of a queue chat)</summary>
    [global::ProtoBuf.ProtoMember(10)]
    public ChatRecipient TakenBy { get; set; }
    /// <summary>
    /// Handled like Party: the obsolete marking warns code that uses it, while tag 11 still
    /// round-trips.
    /// </summary>
    private int? __pbn__NumberOfMessages;

    /// <summary>How many messages does this conversation contain</summary>
    [global::ProtoBuf.ProtoMember(11)]
    [global::System.ObsoleteAttribute]
    public int NumberOfMessages {
      get { return __pbn__NumberOfMessages ?? default; }
      set { __pbn__NumberOfMessages = value; }
    }
    public bool ShouldSerializeNumberOfMessages() => __pbn__NumberOfMessages != null;
    public void ResetNumberOfMessages() => __pbn__NumberOfMessages = null;

    /// <summary>
    /// Nullable enum backing. When unset, the getter returns default(ExternalChatCloseReason), the
    /// member whose numeric value is 0, and ShouldSerializeCloseReason is false.
    /// </summary>
    private ExternalChatCloseReason? __pbn__CloseReason;

    /// <summary>If this is an external chat, this leaves a detailed trace why the chat was closed</summary>
    [global::ProtoBuf.ProtoMember(12), global::System.ComponentModel.DefaultValue(ExternalChatCloseReason.ECCRLogoutByAnonymous)]
    public ExternalChatCloseReason CloseReason {
      get { return __pbn__CloseReason ?? default; }
      set { __pbn__CloseReason = value; }
    }
    public bool ShouldSerializeCloseReason() => __pbn__CloseReason != null;
    public void ResetCloseReason() => __pbn__CloseReason = null;

    /// <summary>
    /// Unlike the per-client integer IdConversation, this string identifies the conversation across
    /// sites. The same conversation can therefore carry different IdConversation values on
    /// different clients while sharing one CnvGid.
    /// </summary>
    private string __pbn__CnvGid;

    /// <summary>The ID of the conversation, globally unique across sites</summary>
    [global::ProtoBuf.ProtoMember(13), global::System.ComponentModel.DefaultValue("")]
    public string CnvGid {
      get { return __pbn__CnvGid ?? ""; }
      set { __pbn__CnvGid = value; }
    }
    public bool ShouldSerializeCnvGid() => __pbn__CnvGid != null;
    public void ResetCnvGid() => __pbn__CnvGid = null;
    /// <summary>
    /// Holds fields whose tags this contract does not declare. It is allocated only when
    /// GetExtensionObject is called with createIfMissing true, so a message with only known fields
    /// has null here.
    /// </summary>
    private global::ProtoBuf.IExtension __pbn__extensionData;
    /// <summary>
    /// Explicit IExtensible implementation called by protobuf-net while reading and writing.
    /// Passing the field by ref lets the Extensible helper create the extension object and store it
    /// in place.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  /// <summary>1:1 conversation, or group chat if multiple recipients are specified</summary>
[global::ProtoBuf.ProtoContract()]
  public class RequestCreateConversation : global::ProtoBuf.IExtensible {
    /// <summary>
    /// No ObsoleteAttribute here, unlike ChatPartyInfo.Party. The same nullable-backing pattern
    /// applies, so an empty result may mean unassigned.
    /// </summary>
    private string __pbn__Party;
    [global::ProtoBuf.ProtoMember(1), global::System.ComponentModel.DefaultValue("")]
    public string Party {
      get { return __pbn__Party ?? ""; }
      set { __pbn__Party = value; }
    }
    public bool ShouldSerializeParty() => __pbn__Party != null;
    public void ResetParty() => __pbn__Party = null;

    private string __pbn__PublicName;
    [global::ProtoBuf.ProtoMember(2), global::System.ComponentModel.DefaultValue("")]
    public string PublicName {
      get { return __pbn__PublicName ?? ""; }
      set { __pbn__PublicName = value; }
    }
    public bool ShouldSerializePublicName() => __pbn__PublicName != null;
    public void ResetPublicName() => __pbn__PublicName = null;

    /// <summary>
    /// Optional in this request. An absent value reads 0, so ShouldSerializeIdConversation shows
    /// whether the caller supplied an id at all.
    /// </summary>
    private int? __pbn__IdConversation;
    [global::ProtoBuf.ProtoMember(3)]
    public int IdConversation {
      get { return __pbn__IdConversation ?? default; }
      set { __pbn__IdConversation = value; }
    }
    public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;
    public void ResetIdConversation() => __pbn__IdConversation = null;

    private string __pbn__PrivateName;
    [global::ProtoBuf.ProtoMember(4), global::System.ComponentModel.DefaultValue("")]
    public string PrivateName {
      get { return __pbn__PrivateName ?? ""; }
      set { __pbn__PrivateName = value; }
    }
    public bool ShouldSerializePrivateName() => __pbn__PrivateName != null;
    public void ResetPrivateName() => __pbn__PrivateName = null;

    /// <summary>
    /// Unset reads as an empty string, so code that forwards UserData receives text rather than
    /// null. ShouldSerializeUserData tells an unsent value from an empty one.
    /// </summary>
    private string __pbn__UserData;

    /// <summary>A free text field which is simply forwarded to queue agents via chat as a custom HTTP header.</summary>
    [global::ProtoBuf.ProtoMember(5), global::System.ComponentModel.DefaultValue("")]
    public string UserData {
      get { return __pbn__UserData ?? ""; }
      set { __pbn__UserData = value; }
    }
    public bool ShouldSerializeUserData() => __pbn__UserData != null;
    public void ResetUserData() => __pbn__UserData = null;

    /// <summary>
    /// Optional string identifier, tag 6. It follows the same null-backed pattern as the other
    /// strings in this request.
    /// </summary>
    private string __pbn__CnvGid;

    /// <summary>The ID of the conversation, globally unique across sites</summary>
    [global::ProtoBuf.ProtoMember(6), global::System.ComponentModel.DefaultValue("")]
    public string CnvGid {
      get { return __pbn__CnvGid ?? ""; }
      set { __pbn__CnvGid = value; }
    }
    public bool ShouldSerializeCnvGid() => __pbn__CnvGid != null;
    public void ResetCnvGid() => __pbn__CnvGid = null;
    /// <summary>
    /// Keeps unknown fields of the request so that they survive a read-then-write.
    /// </summary>
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

/// <summary>
/// Reply that pairs one ChatPartyInfo with the IsNew flag. Conversation is a settable reference
/// that stays null if tag 1 is absent, so readers should check it before use.
/// </summary>
[global::ProtoBuf.ProtoContract()]
  public class ResponseConversationInfo : global::ProtoBuf.IExtensible {
    [global::ProtoBuf.ProtoMember(1)]
    public ChatPartyInfo Conversation { get; set; }
    /// <summary>
    /// Unset reads false, the same value as "already existed". A reply without tag 2 therefore
    /// looks like an existing conversation unless ShouldSerializeIsNew is checked.
    /// </summary>
    private bool? __pbn__IsNew;

    /// <summary>True only if a new conversation was created. False if the conversation already existed.</summary>
    [global::ProtoBuf.ProtoMember(2)]
    public bool IsNew {
      get { return __pbn__IsNew ?? default; }
      set { __pbn__IsNew = value; }
    }
    public bool ShouldSerializeIsNew() => __pbn__IsNew != null;
    public void ResetIsNew() => __pbn__IsNew = null;
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  /// <summary>Wipe single conversation</summary>
[global::ProtoBuf.ProtoContract()]
  public class RequestDeleteChat : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Obsolete repeated string field, tag 1. The list is created empty and entries read from the
    /// wire are added to it.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1)]
    [global::System.ObsoleteAttribute]
    public global::System.Collections.Generic.List<string> Items { get; } = new global::System.Collections.Generic.List<string>();

    /// <summary>
    /// A settable array with no initializer. It is null until assigned or until tag 2 is read, so
    /// iterating it requires a null check.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2)]
    public int[] ConversationIds { get; set; }
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

[global::ProtoBuf.ProtoContract()]
  public class RequestUpdateConversation : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Required: a plain int with no presence tracking and no Reset method. The value, including 0,
    /// is written on every serialization.
    /// </summary>
    private int __pbn__IdConversation;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public int IdConversation {
      get { return __pbn__IdConversation; }
      set { __pbn__IdConversation = value; }
    }
    /// <summary>
    /// The fields below are optional, so an update written by protobuf-net carries only the members
    /// that were assigned. An untouched IsArchived, PrivateName or PublicName is left out because
    /// its ShouldSerialize method returns false.
    /// </summary>
    private bool? __pbn__IsArchived;
    [global::ProtoBuf.ProtoMember(2)]
    public bool IsArchived {
      get { return __pbn__IsArchived ?? default; }
      set { __pbn__IsArchived = value; }
    }
    public bool ShouldSerializeIsArchived() => __pbn__IsArchived != null;
    public void ResetIsArchived() => __pbn__IsArchived = null;

    private string __pbn__PrivateName;
    [global::ProtoBuf.ProtoMember(3), global::System.ComponentModel.DefaultValue("")]
    public string PrivateName {
      get { return __pbn__PrivateName ?? ""; }
      set { __pbn__PrivateName = value; }
    }
    public bool ShouldSerializePrivateName() => __pbn__PrivateName != null;
    public void ResetPrivateName() => __pbn__PrivateName = null;

    private string __pbn__PublicName;
    [global::ProtoBuf.ProtoMember(4), global::System.ComponentModel.DefaultValue("")]
    public string PublicName {
      get { return __pbn__PublicName ?? ""; }
      set { __pbn__PublicName = value; }
    }
    public bool ShouldSerializePublicName() => __pbn__PublicName != null;
    public void ResetPublicName() => __pbn__PublicName = null;

    /// <summary>List of recipient updates to perform, i.e. to remove recipients from a group chat, or to add new ones</summary>
    [global::ProtoBuf.ProtoMember(5)]
    public global::System.Collections.Generic.List<ChatRecipientEx> ParticipantUpdates { get; } = new global::System.Collections.Generic.List<ChatRecipientEx>();
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

/// <summary>
/// Request listing conversations by their cross-site string ids. CnvGids starts empty and is never
/// null.
/// </summary>
[global::ProtoBuf.ProtoContract()]
  public class RequestGetConversations : global::ProtoBuf.IExtensible {
    [global::ProtoBuf.ProtoMember(1)]
    public global::System.Collections.Generic.List<string> CnvGids { get; } = new global::System.Collections.Generic.List<string>();
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

/// <summary>
/// Response counterpart: each tag-1 entry read becomes one ChatPartyInfo appended to Conversations.
/// </summary>
[global::ProtoBuf.ProtoContract()]
  public class ResponseGetConversations : global::ProtoBuf.IExtensible {
    [global::ProtoBuf.ProtoMember(1)]
    public global::System.Collections.Generic.List<ChatPartyInfo> Conversations { get; } = new global::System.Collections.Generic.List<ChatPartyInfo>();
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  /// <summary>Transfers chat to a specific other agent or queue</summary>
[global::ProtoBuf.ProtoContract()]
  public class RequestTransferChatTo : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Required conversation id, written on every serialization even when 0.
    /// </summary>
    private int __pbn__IdConversation;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public int IdConversation {
      get { return __pbn__IdConversation; }
      set { __pbn__IdConversation = value; }
    }

    /// <summary>An agent or a queue to transfer the chat to</summary>
    [global::ProtoBuf.ProtoMember(2)]
    public ChatRecipient Participant { get; set; }
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

/// <summary>Notification that a chat was transferred</summary>
[global::ProtoBuf.ProtoContract()]
  public class NotificationChatTransferred : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Marked required but has no initializer, so a new notification holds null here until
    /// PartyInfo is assigned.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public ChatPartyInfo PartyInfo { get; set; }

    /// <summary>Who transferred the chat</summary>
    [global::ProtoBuf.ProtoMember(2)]
    public ChatRecipient TransferredBy { get; set; }
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  /// <summary>Used by an agent to take over a chat from someone who has transferred it</summary>
[global::ProtoBuf.ProtoContract()]
  public class RequestAgentTakesOverChat : global::ProtoBuf.IExtensible {
    /// <summary>
    /// The only field of this request: a required id, written even when 0.
    /// </summary>
    private int __pbn__IdConversation;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public int IdConversation {
      get { return __pbn__IdConversation; }
      set { __pbn__IdConversation = value; }
    }
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  /// <summary>Tells the client to remove a conversation from the local messages list database and `Recents` list</summary>
[global::ProtoBuf.ProtoContract()]
  public class NotificationConversationRemoved : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Required id of the conversation to remove. Unlike ChatPartyInfo, this type has no presence
    /// test for the id.
    /// </summary>
    private int __pbn__IdConversation;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public int IdConversation {
      get { return __pbn__IdConversation; }
      set { __pbn__IdConversation = value; }
    }

    /// <summary>Agent that took over the chat (in case of a queue)</summary>
    [global::ProtoBuf.ProtoMember(2)]
    public ChatRecipient TakenBy { get; set; }
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  /// <summary>Close a conversation with a user</summary>
[global::ProtoBuf.ProtoContract()]
  public class RequestCloseConversation : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Optional here, unlike the required id of RequestUpdateConversation. The getter's ?? 0 equals
    /// default(int), so an absent id reads 0.
    /// </summary>
    private int? __pbn__IdConversation;
    [global::ProtoBuf.ProtoMember(1)]
    public int IdConversation {
      get { return __pbn__IdConversation ?? 0; }
      set { __pbn__IdConversation = value; }
    }
    public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;
    public void ResetIdConversation() => __pbn__IdConversation = null;

    /// <summary>
    /// Unset reads false. ShouldSerializeIsHandled distinguishes an unsent flag from false.
    /// </summary>
    private bool? __pbn__IsHandled;
    [global::ProtoBuf.ProtoMember(2)]
    public bool IsHandled {
      get { return __pbn__IsHandled ?? default; }
      set { __pbn__IsHandled = value; }
    }
    public bool ShouldSerializeIsHandled() => __pbn__IsHandled != null;
    public void ResetIsHandled() => __pbn__IsHandled = null;

    /// <summary>
    /// Typed int rather than ExternalChatCloseReason, so this contract carries the reason as a bare
    /// number and does not convert it to the enum.
    /// </summary>
    private int? __pbn__CloseReason;
    [global::ProtoBuf.ProtoMember(3)]
    public int CloseReason {
      get { return __pbn__CloseReason ?? default; }
      set { __pbn__CloseReason = value; }
    }
    public bool ShouldSerializeCloseReason() => __pbn__CloseReason != null;
    public void ResetCloseReason() => __pbn__CloseReason = null;
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  /// <summary>Anonymous session for "Web Chat" is closed due to any reason (inactivity, disconnect, agent closing it, the user closes the web page, ...)</summary>
[global::ProtoBuf.ProtoContract()]
  public class AnonymousSessionClosed : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Optional id of the closed session's conversation. An absent value reads 0 and
    /// ShouldSerializeIdConversation is false.
    /// </summary>
    private int? __pbn__IdConversation;

    /// <summary>The conversation with the anonymous session that is being closed</summary>
    [global::ProtoBuf.ProtoMember(1)]
    public int IdConversation {
      get { return __pbn__IdConversation ?? default; }
      set { __pbn__IdConversation = value; }
    }
    public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;
    public void ResetIdConversation() => __pbn__IdConversation = null;

    /// <summary>
    /// Same nullable-enum pattern as ChatPartyInfo.CloseReason: unset reads the enum member whose
    /// value is 0.
    /// </summary>
    private ExternalChatCloseReason? __pbn__CloseReason;

    /// <summary>Trace why the session was closed</summary>
    [global::ProtoBuf.ProtoMember(2), global::System.ComponentModel.DefaultValue(ExternalChatCloseReason.ECCRLogoutByAnonymous)]
    public ExternalChatCloseReason CloseReason {
      get { return __pbn__CloseReason ?? default; }
      set { __pbn__CloseReason = value; }
    }
    public bool ShouldSerializeCloseReason() => __pbn__CloseReason != null;
    public void ResetCloseReason() => __pbn__CloseReason = null;
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  /// <summary>Message seen, delivered, failed notifications for one chat and one ore more messages</summary>
[global::ProtoBuf.ProtoContract()]
  public class NotificationChatMessageStatus : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Name gives the schema member the singular IdMessage while the property is plural. The binary
    /// encoding identifies the field only by tag 1, so the name does not change the bytes. The
    /// array is null until assigned or read.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, Name = @"IdMessage")]
    public int[] IdMessages { get; set; }

    /// <summary>
    /// Message-typed reference, null when tag 2 is absent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2)]
    public ChatRecipientRef RecipientStatus { get; set; }
    /// <summary>
    /// Optional here, with the same absent-reads-0 rule as ChatPartyInfo.IdConversation.
    /// </summary>
    private int? __pbn__IdConversation;

    /// <summary>A per-Client unique identifier for the conversation. On the mobile client, every new conversation gets the maximum unused id under the condition that 0 <= id < 100000000 (decimal)</summary>
    [global::ProtoBuf.ProtoMember(3)]
    public int IdConversation {
      get { return __pbn__IdConversation ?? default; }
      set { __pbn__IdConversation = value; }
    }
    public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;
    public void ResetIdConversation() => __pbn__IdConversation = null;

    /// <summary>
    /// As with IdMessages, Name sets the schema name MsgGid for tag 4. The list itself is created
    /// empty, is never null, and receives each entry read.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, Name = @"MsgGid")]
    public global::System.Collections.Generic.List<string> MsgGids { get; } = new global::System.Collections.Generic.List<string>();

    private string __pbn__CnvGid;

    /// <summary>The ID of the conversation, globally unique across sites</summary>
    [global::ProtoBuf.ProtoMember(5), global::System.ComponentModel.DefaultValue("")]
    public string CnvGid {
      get { return __pbn__CnvGid ?? ""; }
      set { __pbn__CnvGid = value; }
    }
    public bool ShouldSerializeCnvGid() => __pbn__CnvGid != null;
    public void ResetCnvGid() => __pbn__CnvGid = null;

    /// <summary>
    /// Optional string, tag 6. Unset reads empty and ShouldSerializeSenderGid is false.
    /// </summary>
    private string __pbn__SenderGid;

    /// <summary>The ID of the sender of the MsgGids messages, globally unique across the cloud</summary>
    [global::ProtoBuf.ProtoMember(6), global::System.ComponentModel.DefaultValue("")]
    public string SenderGid {
      get { return __pbn__SenderGid ?? ""; }
      set { __pbn__SenderGid = value; }
    }
    public bool ShouldSerializeSenderGid() => __pbn__SenderGid != null;
    public void ResetSenderGid() => __pbn__SenderGid = null;
    /// <summary>
    /// Unknown fields of the status notification are kept here so that they can be written again.
    /// </summary>
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

[global::ProtoBuf.ProtoContract()]
  public class RequestWhisperMessage : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Required conversation id for the whisper. It has no presence test and is always written.
    /// </summary>
    private int __pbn__IdConversation;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public int IdConversation {
      get { return __pbn__IdConversation; }
      set { __pbn__IdConversation = value; }
    }
    /// <summary>
    /// Message and FileName are both optional. Either can be empty or unset independently, and
    /// their ShouldSerialize methods report which ones were assigned.
    /// </summary>
    private string __pbn__Message;

    /// <summary>Free text</summary>
    [global::ProtoBuf.ProtoMember(2), global::System.ComponentModel.DefaultValue("")]
    public string Message {
      get { return __pbn__Message ?? ""; }
      set { __pbn__Message = value; }
    }
    public bool ShouldSerializeMessage() => __pbn__Message != null;
    public void ResetMessage() => __pbn__Message = null;

    private string __pbn__FileName;
    [global::ProtoBuf.ProtoMember(3), global::System.ComponentModel.DefaultValue("")]
    public string FileName {
      get { return __pbn__FileName ?? ""; }
      set { __pbn__FileName = value; }
    }
    public bool ShouldSerializeFileName() => __pbn__FileName != null;
    public void ResetFileName() => __pbn__FileName = null;

    /// <summary>
    /// Unset reads 0, so a value of 0 alone does not show whether a reply target was given.
    /// ShouldSerializeReplyOnIdMessage answers that.
    /// </summary>
    private int? __pbn__ReplyOnIdMessage;
    [global::ProtoBuf.ProtoMember(4)]
    public int ReplyOnIdMessage {
      get { return __pbn__ReplyOnIdMessage ?? default; }
      set { __pbn__ReplyOnIdMessage = value; }
    }
    public bool ShouldSerializeReplyOnIdMessage() => __pbn__ReplyOnIdMessage != null;
    public void ResetReplyOnIdMessage() => __pbn__ReplyOnIdMessage = null;
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  /// <summary>RequestSetVoiceMailHeard toggles the watched state of the voice mail</summary>
[global::ProtoBuf.ProtoContract()]
  public class RequestSetVoiceMailHeard : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Both members are required auto-properties, so Id and IsHeard are written on every
    /// serialization. IsHeard = false is therefore sent explicitly, which lets the same request
    /// clear the state as well as set it.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public int Id { get; set; }

    [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
    public bool IsHeard { get; set; }
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  /// <summary>Delete a voice mail within a data store</summary>
[global::ProtoBuf.ProtoContract()]
  public class RequestDeleteVoiceMail : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Required voice mail id, written even when 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public int Id { get; set; }
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  /// <summary>Plays the VoiceMail over the device</summary>
[global::ProtoBuf.ProtoContract()]
  public class RequestPlayVoiceMail : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Required voice mail id, written even when 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public int Id { get; set; }
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

[global::ProtoBuf.ProtoContract()]
  public class RequestDropCall : global::ProtoBuf.IExtensible {
    /// <summary>
    /// LocalConnectionId and IsLocal are required auto-properties, so both are written on every
    /// serialization, including 0 and false.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public int LocalConnectionId { get; set; }

    [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
    public bool IsLocal { get; set; }
    /// <summary>
    /// Nullable enum backing. When unset, the getter returns default(RejectAction), the member with
    /// value 0, and ShouldSerializeActionIfRinging is false.
    /// </summary>
    private RejectAction? __pbn__ActionIfRinging;

    /// <summary>What should be done if the call still rings on a specific instance (ignored when dropping a call that is already connected on at least one line of that instance)</summary>
    [global::ProtoBuf.ProtoMember(3), global::System.ComponentModel.DefaultValue(RejectAction.RATerminate)]
    public RejectAction ActionIfRinging {
      get { return __pbn__ActionIfRinging ?? default; }
      set { __pbn__ActionIfRinging = value; }
    }
    public bool ShouldSerializeActionIfRinging() => __pbn__ActionIfRinging != null;
    public void ResetActionIfRinging() => __pbn__ActionIfRinging = null;
    /// <summary>
    /// Keeps unknown fields of the drop-call request for later serialization.
    /// </summary>
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

[global::ProtoBuf.ProtoContract()]
  public class ResponseCallControl : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Required, so Success = false is always present on the wire rather than omitted.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public bool Success { get; set; }
    /// <summary>
    /// Optional text. Unset reads as an empty string, and ShouldSerializeMessage tells it apart
    /// from an explicitly empty message.
    /// </summary>
    private string __pbn__Message;
    [global::ProtoBuf.ProtoMember(2), global::System.ComponentModel.DefaultValue("")]
    public string Message {
      get { return __pbn__Message ?? ""; }
      set { __pbn__Message = value; }
    }
    public bool ShouldSerializeMessage() => __pbn__Message != null;
    public void ResetMessage() => __pbn__Message = null;

    /// <summary>
    /// Optional connection id. An absent value reads 0, so ShouldSerializeLocalConnectionId shows
    /// whether the reply carried one.
    /// </summary>
    private int? __pbn__LocalConnectionId;
    [global::ProtoBuf.ProtoMember(3)]
    public int LocalConnectionId {
      get { return __pbn__LocalConnectionId ?? default; }
      set { __pbn__LocalConnectionId = value; }
    }
    public bool ShouldSerializeLocalConnectionId() => __pbn__LocalConnectionId != null;
    public void ResetLocalConnectionId() => __pbn__LocalConnectionId = null;
    /// <summary>
    /// Unknown fields of the call-control response are stored here, created only on demand.
    /// </summary>
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
