/*
 * Declares protobuf-net message contracts whose properties map to numbered wire fields through
 * ProtoMember attributes. Each optional scalar or string field keeps a nullable backing field so
 * the object can tell "never set" from "set to the default". The getter substitutes a fallback
 * value, ShouldSerialize* reports presence to the serializer, and Reset* clears it. Repeated
 * fields are readonly lists created with the object, and several messages mainly wrap one such
 * list of another contract declared here. Each class also keeps an extension slot, so wire fields
 * it does not declare survive a read-then-write round trip.
 */
namespace MyPhone.Notifications
{
  /// <summary>
  /// ProtoContract lets protobuf-net serialize the class, and each member's wire identity is the
  /// number in its ProtoMember attribute. Renaming a property is harmless, but renumbering or
  /// reusing a number breaks compatibility with data already written.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class RequestGetQMConversationEvents : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Holds wire fields whose numbers this contract does not declare. It stays null until
    /// protobuf-net asks for it with createIfMissing true, which it does when it meets such a field
    /// while reading.
    /// </summary>
    private global::ProtoBuf.IExtension __pbn__extensionData;

    /// <summary>
    /// This is an explicit interface implementation, so the hook is reachable only through
    /// IExtensible. Passing the field by ref lets the library helper allocate it lazily and store
    /// it back into this instance.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);

    /// <summary>
    /// The nullable backing field records presence: null means field 1 was neither received nor
    /// assigned. The int getter alone cannot show this, because it reports 0 both for an absent
    /// value and for an explicit 0.
    /// </summary>
    private int? __pbn__IdConversation;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"IdConversation")]
    public int IdConversation
    {
      // An absent value reads as 0, so callers who must tell a missing conversation id from id 0
      // have to check ShouldSerializeIdConversation instead of this getter.
      get => __pbn__IdConversation ?? default;
      set => __pbn__IdConversation = value;
    }
    /// <summary>
    /// protobuf-net calls this by naming convention before writing field 1, so only assigned values
    /// go on the wire. For example, setting IdConversation = 0 still writes a zero, while leaving
    /// it unset writes nothing.
    /// </summary>
    public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;
    /// <summary>
    /// Clears presence, so the field is omitted on the next write and the getter falls back to 0.
    /// The setter cannot do this because it takes a plain int.
    /// </summary>
    public void ResetIdConversation() => __pbn__IdConversation = null;

    /// <summary>
    /// Offset follows the same presence rule: Offset = 0 is serialized, an unset Offset is not, and
    /// both read back as 0.
    /// </summary>
    private int? __pbn__Offset;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Offset")]
    public int Offset
    {
      get => __pbn__Offset ?? default;
      set => __pbn__Offset = value;
    }
    public bool ShouldSerializeOffset() => __pbn__Offset != null;
    public void ResetOffset() => __pbn__Offset = null;

    /// <summary>
    /// Count also reads as 0 when absent, so a reader that needs to know whether a count was
    /// supplied must use ShouldSerializeCount.
    /// </summary>
    private int? __pbn__Count;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"Count")]
    public int Count
    {
      get => __pbn__Count ?? default;
      set => __pbn__Count = value;
    }
    public bool ShouldSerializeCount() => __pbn__Count != null;
    public void ResetCount() => __pbn__Count = null;

  }

  [global::ProtoBuf.ProtoContract()]
  public class ResponseConversationEvents : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);

    /// <summary>
    /// The list is created with the object and has no setter, so it is never null. protobuf-net
    /// fills it by adding to this instance when reading. An empty list writes no field 1, so on the
    /// wire an empty list and an absent one look the same.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ConversationEvent> _Events = new global::System.Collections.Generic.List<ConversationEvent>();
    [global::ProtoBuf.ProtoMember(1, Name = @"Events")]
    public global::System.Collections.Generic.List<ConversationEvent> Events => _Events;

  }

  [global::ProtoBuf.ProtoContract()]
  public class ConversationEvent : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);

    private int? __pbn__IdMessage;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"IdMessage")]
    public int IdMessage
    {
      get => __pbn__IdMessage ?? default;
      set => __pbn__IdMessage = value;
    }
    public bool ShouldSerializeIdMessage() => __pbn__IdMessage != null;
    public void ResetIdMessage() => __pbn__IdMessage = null;

    /// <summary>
    /// TimeSent uses the namespace's own DateTime contract, written fully qualified so it cannot
    /// resolve to System.DateTime. As a reference-typed auto-property it has no presence flag; null
    /// simply means field 2 is omitted.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"TimeSent")]
    public global::MyPhone.Notifications.DateTime TimeSent { get; set; }

    /// <summary>
    /// Enum presence works like the int fields, but an absent value falls back to CMTNormal rather
    /// than to the enum's zero value. The DefaultValue attribute names the same member, so keep the
    /// two in step when changing either.
    /// </summary>
    private ChatMessageType? __pbn__MessageType;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"MessageType")]
    [global::System.ComponentModel.DefaultValue(ChatMessageType.CMTNormal)]
    public ChatMessageType MessageType
    {
      get => __pbn__MessageType ?? ChatMessageType.CMTNormal;
      set => __pbn__MessageType = value;
    }
    public bool ShouldSerializeMessageType() => __pbn__MessageType != null;
    public void ResetMessageType() => __pbn__MessageType = null;

    /// <summary>
    /// Sender is a nested message: it is null after reading when field 4 was absent and is not
    /// written while null.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"Sender")]
    public ChatRecipient Sender { get; set; }

    /// <summary>
    /// String fields need no separate flag, because null itself marks absence. The getter turns
    /// null into an empty string, so callers never see null, and assigning null through the setter
    /// has the same effect as ResetMessage.
    /// </summary>
    private string __pbn__Message;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"Message")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Message
    {
      get => __pbn__Message ?? "";
      set => __pbn__Message = value;
    }
    /// <summary>
    /// An explicitly assigned empty string counts as present and is written as a zero-length field
    /// 5, even though it reads back the same as an absent one.
    /// </summary>
    public bool ShouldSerializeMessage() => __pbn__Message != null;
    public void ResetMessage() => __pbn__Message = null;

  }

  /// <summary>
  /// Single-field request: if IdConversation is never assigned, nothing is written, and a reader of
  /// the message gets 0.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class RequestRefreshConversation : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);

    private int? __pbn__IdConversation;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"IdConversation")]
    public int IdConversation
    {
      get => __pbn__IdConversation ?? default;
      set => __pbn__IdConversation = value;
    }
    public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;
    public void ResetIdConversation() => __pbn__IdConversation = null;

  }

  /// <summary>
  /// A pair of strings used as the element type of both WmBridgeParameters.Parameters and
  /// WmPolling.Fields. Name and Value each read as an empty string when absent.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class Param : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);

    private string __pbn__Name;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"Name")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Name
    {
      get => __pbn__Name ?? "";
      set => __pbn__Name = value;
    }
    public bool ShouldSerializeName() => __pbn__Name != null;
    public void ResetName() => __pbn__Name = null;

    private string __pbn__Value;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Value")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Value
    {
      get => __pbn__Value ?? "";
      set => __pbn__Value = value;
    }
    public bool ShouldSerializeValue() => __pbn__Value != null;
    public void ResetValue() => __pbn__Value = null;

  }

  [global::ProtoBuf.ProtoContract()]
  public class WmBridgeParameters : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);

    /// <summary>
    /// Entries keep their wire order in the list. Entries with the same Name are not merged, so any
    /// lookup by name elsewhere must decide which entry wins.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Param> _Parameters = new global::System.Collections.Generic.List<Param>();
    [global::ProtoBuf.ProtoMember(1, Name = @"Parameters")]
    public global::System.Collections.Generic.List<Param> Parameters => _Parameters;

  }

  /// <summary>
  /// Twelve fields numbered 1 to 12. When absent, Action reads as NoUpdates, Id and MeetingType as
  /// 0, the two times as null and every string as empty.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class MeetingRow : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);

    /// <summary>
    /// Action reads as NoUpdates when absent, not as the enum's zero member. An explicitly assigned
    /// NoUpdates is still serialized, because presence decides what is written, not the value.
    /// </summary>
    private ActionType? __pbn__Action;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"Action")]
    [global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
    public ActionType Action
    {
      get => __pbn__Action ?? ActionType.NoUpdates;
      set => __pbn__Action = value;
    }
    public bool ShouldSerializeAction() => __pbn__Action != null;
    public void ResetAction() => __pbn__Action = null;

    private int? __pbn__Id;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Id")]
    public int Id
    {
      get => __pbn__Id ?? default;
      set => __pbn__Id = value;
    }
    public bool ShouldSerializeId() => __pbn__Id != null;
    public void ResetId() => __pbn__Id = null;

    private string __pbn__Name;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"Name")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Name
    {
      get => __pbn__Name ?? "";
      set => __pbn__Name = value;
    }
    public bool ShouldSerializeName() => __pbn__Name != null;
    public void ResetName() => __pbn__Name = null;

    private string __pbn__Description;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"Description")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Description
    {
      get => __pbn__Description ?? "";
      set => __pbn__Description = value;
    }
    public bool ShouldSerializeDescription() => __pbn__Description != null;
    public void ResetDescription() => __pbn__Description = null;

    private string __pbn__Pin;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"Pin")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Pin
    {
      get => __pbn__Pin ?? "";
      set => __pbn__Pin = value;
    }
    public bool ShouldSerializePin() => __pbn__Pin != null;
    public void ResetPin() => __pbn__Pin = null;

    private string __pbn__Target;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"Target")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Target
    {
      get => __pbn__Target ?? "";
      set => __pbn__Target = value;
    }
    public bool ShouldSerializeTarget() => __pbn__Target != null;
    public void ResetTarget() => __pbn__Target = null;

    /// <summary>
    /// StartAt and EndAt are independent nested messages. Nothing here checks that either is set or
    /// that EndAt comes after StartAt.
    /// </summary>
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"StartAt")]
    public global::MyPhone.Notifications.DateTime StartAt { get; set; }

    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"EndAt")]
    public global::MyPhone.Notifications.DateTime EndAt { get; set; }

    private string __pbn__MeetingObject;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"MeetingObject")]
    [global::System.ComponentModel.DefaultValue("")]
    public string MeetingObject
    {
      get => __pbn__MeetingObject ?? "";
      set => __pbn__MeetingObject = value;
    }
    public bool ShouldSerializeMeetingObject() => __pbn__MeetingObject != null;
    public void ResetMeetingObject() => __pbn__MeetingObject = null;

    /// <summary>
    /// MeetingType is a plain int rather than an enum, so any number round-trips unchecked, and an
    /// absent one reads as 0.
    /// </summary>
    private int? __pbn__MeetingType;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"MeetingType")]
    public int MeetingType
    {
      get => __pbn__MeetingType ?? default;
      set => __pbn__MeetingType = value;
    }
    public bool ShouldSerializeMeetingType() => __pbn__MeetingType != null;
    public void ResetMeetingType() => __pbn__MeetingType = null;

    /// <summary>
    /// Documents is carried as one opaque string; no parsing or splitting happens in this type.
    /// </summary>
    private string __pbn__Documents;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"Documents")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Documents
    {
      get => __pbn__Documents ?? "";
      set => __pbn__Documents = value;
    }
    public bool ShouldSerializeDocuments() => __pbn__Documents != null;
    public void ResetDocuments() => __pbn__Documents = null;

    private string __pbn__UniqueName;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"UniqueName")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UniqueName
    {
      get => __pbn__UniqueName ?? "";
      set => __pbn__UniqueName = value;
    }
    public bool ShouldSerializeUniqueName() => __pbn__UniqueName != null;
    public void ResetUniqueName() => __pbn__UniqueName = null;

  }

  /// <summary>
  /// Pairs an Id in field 1 with a Documents string in field 2. These numbers differ from
  /// MeetingRow's (Id 2, Documents 11), so the two types cannot read each other's bytes in place of
  /// one another.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class RequestUpdateMeetingDocuments : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);

    private int? __pbn__Id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"Id")]
    public int Id
    {
      get => __pbn__Id ?? default;
      set => __pbn__Id = value;
    }
    public bool ShouldSerializeId() => __pbn__Id != null;
    public void ResetId() => __pbn__Id = null;

    private string __pbn__Documents;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Documents")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Documents
    {
      get => __pbn__Documents ?? "";
      set => __pbn__Documents = value;
    }
    public bool ShouldSerializeDocuments() => __pbn__Documents != null;
    public void ResetDocuments() => __pbn__Documents = null;

  }

  [global::ProtoBuf.ProtoContract()]
  public class MeetingRows : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);

    /// <summary>
    /// The batch has its own Action alongside each row's Action. Both fall back to NoUpdates
    /// independently, and nothing here ties the batch value to the row values.
    /// </summary>
    private ActionType? __pbn__Action;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"Action")]
    [global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
    public ActionType Action
    {
      get => __pbn__Action ?? ActionType.NoUpdates;
      set => __pbn__Action = value;
    }
    public bool ShouldSerializeAction() => __pbn__Action != null;
    public void ResetAction() => __pbn__Action = null;

    /// <summary>
    /// A readonly list that is never null. Rows read from the wire are appended in order, and an
    /// empty list writes no field 2.
    /// </summary>
    private readonly global::System.Collections.Generic.List<MeetingRow> _Rows = new global::System.Collections.Generic.List<MeetingRow>();
    [global::ProtoBuf.ProtoMember(2, Name = @"Rows")]
    public global::System.Collections.Generic.List<MeetingRow> Rows => _Rows;

  }

  [global::ProtoBuf.ProtoContract()]
  public class WmPollings : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);

    /// <summary>
    /// Same fallback as the other Action fields: NoUpdates when field 1 is absent, independent of
    /// each WmPolling's own Action.
    /// </summary>
    private ActionType? __pbn__Action;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"Action")]
    [global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
    public ActionType Action
    {
      get => __pbn__Action ?? ActionType.NoUpdates;
      set => __pbn__Action = value;
    }
    public bool ShouldSerializeAction() => __pbn__Action != null;
    public void ResetAction() => __pbn__Action = null;

    /// <summary>
    /// The Pollings list behaves like the other repeated fields: created with the object, appended
    /// to on read, and omitted from the wire while empty.
    /// </summary>
    private readonly global::System.Collections.Generic.List<WmPolling> _Pollings = new global::System.Collections.Generic.List<WmPolling>();
    [global::ProtoBuf.ProtoMember(2, Name = @"Pollings")]
    public global::System.Collections.Generic.List<WmPolling> Pollings => _Pollings;

  }

  [global::ProtoBuf.ProtoContract()]
  public class WmPolling : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);

    /// <summary>
    /// Each polling carries its own Action with the same NoUpdates fallback. A polling taken out of
    /// a WmPollings batch keeps this value on its own.
    /// </summary>
    private ActionType? __pbn__Action;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"Action")]
    [global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
    public ActionType Action
    {
      get => __pbn__Action ?? ActionType.NoUpdates;
      set => __pbn__Action = value;
    }
    public bool ShouldSerializeAction() => __pbn__Action != null;
    public void ResetAction() => __pbn__Action = null;

    private int? __pbn__Id;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Id")]
    public int Id
    {
      get => __pbn__Id ?? default;
      set => __pbn__Id = value;
    }
    public bool ShouldSerializeId() => __pbn__Id != null;
    public void ResetId() => __pbn__Id = null;

    private string __pbn__Name;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"Name")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Name
    {
      get => __pbn__Name ?? "";
      set => __pbn__Name = value;
    }
    public bool ShouldSerializeName() => __pbn__Name != null;
    public void ResetName() => __pbn__Name = null;

    private string __pbn__Owner;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"Owner")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Owner
    {
      get => __pbn__Owner ?? "";
      set => __pbn__Owner = value;
    }
    public bool ShouldSerializeOwner() => __pbn__Owner != null;
    public void ResetOwner() => __pbn__Owner = null;

    /// <summary>
    /// Fields reuses Param as a repeated name/value list. Order is preserved and duplicate names
    /// are kept as separate entries.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Param> _Fields = new global::System.Collections.Generic.List<Param>();
    [global::ProtoBuf.ProtoMember(5, Name = @"Fields")]
    public global::System.Collections.Generic.List<Param> Fields => _Fields;

  }

  [global::ProtoBuf.ProtoContract()]
  public class MeetingStateNotification : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);

    private ActionType? __pbn__Action;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"Action")]
    [global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
    public ActionType Action
    {
      get => __pbn__Action ?? ActionType.NoUpdates;
      set => __pbn__Action = value;
    }
    public bool ShouldSerializeAction() => __pbn__Action != null;
    public void ResetAction() => __pbn__Action = null;

    private int? __pbn__Id;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Id")]
    public int Id
    {
      get => __pbn__Id ?? default;
      set => __pbn__Id = value;
    }
    public bool ShouldSerializeId() => __pbn__Id != null;
    public void ResetId() => __pbn__Id = null;

    /// <summary>
    /// State is a plain int with no enum or range check, so absent and 0 read the same unless
    /// ShouldSerializeState is consulted.
    /// </summary>
    private int? __pbn__State;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"State")]
    public int State
    {
      get => __pbn__State ?? default;
      set => __pbn__State = value;
    }
    public bool ShouldSerializeState() => __pbn__State != null;
    public void ResetState() => __pbn__State = null;

    /// <summary>
    /// IsQuickMeeting reads false when absent. ShouldSerializeIsQuickMeeting is the only way to
    /// tell an explicit false from a missing value.
    /// </summary>
    private bool? __pbn__IsQuickMeeting;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"IsQuickMeeting")]
    public bool IsQuickMeeting
    {
      get => __pbn__IsQuickMeeting ?? default;
      set => __pbn__IsQuickMeeting = value;
    }
    public bool ShouldSerializeIsQuickMeeting() => __pbn__IsQuickMeeting != null;
    public void ResetIsQuickMeeting() => __pbn__IsQuickMeeting = null;

  }

  [global::ProtoBuf.ProtoContract()]
  public class MeetingStateNotifications : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);

    /// <summary>
    /// Each element is a full MeetingStateNotification with its own Id, so several state changes
    /// for different ids can travel in one message.
    /// </summary>
    private readonly global::System.Collections.Generic.List<MeetingStateNotification> _States = new global::System.Collections.Generic.List<MeetingStateNotification>();
    [global::ProtoBuf.ProtoMember(1, Name = @"States")]
    public global::System.Collections.Generic.List<MeetingStateNotification> States => _States;

  }

  [global::ProtoBuf.ProtoContract()]
  public class RequestCloseMeeting : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);

    /// <summary>
    /// The only field. A request built without assigning Id writes an empty message, and the reader
    /// sees Id 0.
    /// </summary>
    private int? __pbn__Id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"Id")]
    public int Id
    {
      get => __pbn__Id ?? default;
      set => __pbn__Id = value;
    }
    public bool ShouldSerializeId() => __pbn__Id != null;
    public void ResetId() => __pbn__Id = null;

  }

  [global::ProtoBuf.ProtoContract()]
  public class RequestForwardChatMessage : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);

    /// <summary>
    /// The source message id and the destination conversation id are separate optional fields.
    /// Nothing here requires both to be set, and a missing one reads as 0.
    /// </summary>
    private int? __pbn__SrcIdMessage;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"SrcIdMessage")]
    public int SrcIdMessage
    {
      get => __pbn__SrcIdMessage ?? default;
      set => __pbn__SrcIdMessage = value;
    }
    public bool ShouldSerializeSrcIdMessage() => __pbn__SrcIdMessage != null;
    public void ResetSrcIdMessage() => __pbn__SrcIdMessage = null;

    private int? __pbn__DstIdConversation;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"DstIdConversation")]
    public int DstIdConversation
    {
      get => __pbn__DstIdConversation ?? default;
      set => __pbn__DstIdConversation = value;
    }
    public bool ShouldSerializeDstIdConversation() => __pbn__DstIdConversation != null;
    public void ResetDstIdConversation() => __pbn__DstIdConversation = null;

  }

  [global::ProtoBuf.ProtoContract()]
  public class RequestCheckIpBlocked : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);

    /// <summary>
    /// IpAddress is kept as raw text; this type does no parsing or format check, and an absent
    /// value reads as an empty string.
    /// </summary>
    private string __pbn__IpAddress;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"IpAddress")]
    [global::System.ComponentModel.DefaultValue("")]
    public string IpAddress
    {
      get => __pbn__IpAddress ?? "";
      set => __pbn__IpAddress = value;
    }
    public bool ShouldSerializeIpAddress() => __pbn__IpAddress != null;
    public void ResetIpAddress() => __pbn__IpAddress = null;

  }

  [global::ProtoBuf.ProtoContract()]
  public class ResponseCheckIpBlocked : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);

    /// <summary>
    /// The response carries an address alongside the result, so a reader can pair each answer with
    /// the address it concerns.
    /// </summary>
    private string __pbn__IpAddress;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"IpAddress")]
    [global::System.ComponentModel.DefaultValue("")]
    public string IpAddress
    {
      get => __pbn__IpAddress ?? "";
      set => __pbn__IpAddress = value;
    }
    public bool ShouldSerializeIpAddress() => __pbn__IpAddress != null;
    public void ResetIpAddress() => __pbn__IpAddress = null;

    /// <summary>
    /// IsBlocked reads false when absent, so a response missing field 2 looks like "not blocked"
    /// unless ShouldSerializeIsBlocked is checked.
    /// </summary>
    private bool? __pbn__IsBlocked;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"IsBlocked")]
    public bool IsBlocked
    {
      get => __pbn__IsBlocked ?? default;
      set => __pbn__IsBlocked = value;
    }
    public bool ShouldSerializeIsBlocked() => __pbn__IsBlocked != null;
    public void ResetIsBlocked() => __pbn__IsBlocked = null;

  }

  [global::ProtoBuf.ProtoContract()]
  public class RequestPreviousInteractions : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);

    /// <summary>
    /// Contact is the only field. If it is left null, the request serializes as an empty message.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"Contact")]
    public Contact Contact { get; set; }

  }

  /// <summary>
  /// Nine fields numbered 1 to 9, mixing flags, ids, nested Contact and DateTime messages, an enum,
  /// and strings. Each field is optional and falls back independently when absent.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class InteractionDetails : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);

    /// <summary>
    /// IsChat reads false when absent, so whether a record counts as a chat depends on the sender
    /// setting field 1 explicitly.
    /// </summary>
    private bool? __pbn__IsChat;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"IsChat")]
    public bool IsChat
    {
      get => __pbn__IsChat ?? default;
      set => __pbn__IsChat = value;
    }
    public bool ShouldSerializeIsChat() => __pbn__IsChat != null;
    public void ResetIsChat() => __pbn__IsChat = null;

    private int? __pbn__IdConversation;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"IdConversation")]
    public int IdConversation
    {
      get => __pbn__IdConversation ?? default;
      set => __pbn__IdConversation = value;
    }
    public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;
    public void ResetIdConversation() => __pbn__IdConversation = null;

    /// <summary>
    /// LocalExtension and LastActivity are nested messages without presence flags; null means
    /// absent and is not written.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"LocalExtension")]
    public Contact LocalExtension { get; set; }

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"LastActivity")]
    public global::MyPhone.Notifications.DateTime LastActivity { get; set; }

    /// <summary>
    /// CallType falls back to AllCalls when field 5 is absent, not to the enum's zero member. The
    /// DefaultValue attribute names the same member, so change both together.
    /// </summary>
    private CallHistoryType? __pbn__CallType;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"CallType")]
    [global::System.ComponentModel.DefaultValue(CallHistoryType.AllCalls)]
    public CallHistoryType CallType
    {
      get => __pbn__CallType ?? CallHistoryType.AllCalls;
      set => __pbn__CallType = value;
    }
    public bool ShouldSerializeCallType() => __pbn__CallType != null;
    public void ResetCallType() => __pbn__CallType = null;

    /// <summary>
    /// Duration is an int with no unit recorded in this type. An absent value reads as 0, which the
    /// getter cannot tell apart from a recorded zero.
    /// </summary>
    private int? __pbn__Duration;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"Duration")]
    public int Duration
    {
      get => __pbn__Duration ?? default;
      set => __pbn__Duration = value;
    }
    public bool ShouldSerializeDuration() => __pbn__Duration != null;
    public void ResetDuration() => __pbn__Duration = null;

    /// <summary>
    /// QueueNumber is text rather than an int, so leading zeros or non-digit characters pass
    /// through unchanged.
    /// </summary>
    private string __pbn__QueueNumber;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"QueueNumber")]
    [global::System.ComponentModel.DefaultValue("")]
    public string QueueNumber
    {
      get => __pbn__QueueNumber ?? "";
      set => __pbn__QueueNumber = value;
    }
    public bool ShouldSerializeQueueNumber() => __pbn__QueueNumber != null;
    public void ResetQueueNumber() => __pbn__QueueNumber = null;

    private string __pbn__QueueName;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"QueueName")]
    [global::System.ComponentModel.DefaultValue("")]
    public string QueueName
    {
      get => __pbn__QueueName ?? "";
      set => __pbn__QueueName = value;
    }
    public bool ShouldSerializeQueueName() => __pbn__QueueName != null;
    public void ResetQueueName() => __pbn__QueueName = null;

    /// <summary>
    /// IsTaken reads false when absent. Use ShouldSerializeIsTaken to distinguish an explicit false
    /// from a record that never set field 9.
    /// </summary>
    private bool? __pbn__IsTaken;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"IsTaken")]
    public bool IsTaken
    {
      get => __pbn__IsTaken ?? default;
      set => __pbn__IsTaken = value;
    }
    public bool ShouldSerializeIsTaken() => __pbn__IsTaken != null;
    public void ResetIsTaken() => __pbn__IsTaken = null;

  }

}
