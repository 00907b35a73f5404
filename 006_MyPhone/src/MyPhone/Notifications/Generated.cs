/*
 * Defines protobuf-net message contracts for forwarding-profile requests and replies, favorites
 * updates, registrations, voicemail records and a voicemail query. Every scalar field uses one
 * pattern: a nullable backing field records whether the value was set, and the public property
 * reads a fixed fallback when it was not. The ShouldSerializeX and ResetX methods, which
 * protobuf-net finds by name, decide whether the field is written and clear it again. Repeated
 * fields are get-only lists that the serializer fills in place. Each class keeps unrecognised wire
 * fields in its extension slot, so they survive a read-then-write round trip.
 */
#region Designer generated code

#pragma warning disable CS1591, CS0612, CS3021

namespace MyPhone.Notifications
{
  [global::ProtoBuf.ProtoContract()]
  public partial class OfficeHoursRule : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Holds fields read from the wire whose tag numbers this class does not declare. The
    /// GetExtensionObject implementation at the bottom hands this slot to protobuf-net, which
    /// creates it only when createIfMissing is true.
    /// </summary>
    private global::ProtoBuf.IExtension __pbn__extensionData;
    /// <summary>
    /// Tag 1 on the wire: tag numbers, not property names, identify fields, so renumbering breaks
    /// compatibility with data that is already encoded. DefaultValue matches the getter fallback,
    /// so an absent field has the same value for the serializer and for readers of the property.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1), global::System.ComponentModel.DefaultValue(HoursType.AllHours)]
    public HoursType RuleHoursType
    {
      // Reads AllHours when the field was never set or was reset, so this property alone cannot
      // tell absence from an explicit AllHours; ShouldSerializeRuleHoursType tells them apart.
      get => __pbn__RuleHoursType ?? HoursType.AllHours;
      set => __pbn__RuleHoursType = value;
    }
    /// <summary>
    /// True once the setter has run, even with AllHours, so an explicitly set default is still
    /// written, while a never-set field is left out of the output.
    /// </summary>
    public bool ShouldSerializeRuleHoursType() => __pbn__RuleHoursType != null;
    /// <summary>
    /// Puts the field back to absent, so the getter falls back to AllHours and nothing is written
    /// for tag 1.
    /// </summary>
    public void ResetRuleHoursType() => __pbn__RuleHoursType = null;
    private HoursType? __pbn__RuleHoursType;

    /// <summary>
    /// Get-only and created with the object, so it is never null; deserialization appends decoded
    /// TimeRange entries to this list rather than replacing it, and an empty list writes nothing.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2)]
    public global::System.Collections.Generic.List<TimeRange> Days { get; } = new global::System.Collections.Generic.List<TimeRange>();

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  [global::ProtoBuf.ProtoContract()]
  public partial class TimeRange : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    /// <summary>
    /// DayOfWeek here resolves without System in scope, so it is not System.DayOfWeek; an absent
    /// field reads as its Sunday member.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1), global::System.ComponentModel.DefaultValue(DayOfWeek.Sunday)]
    public DayOfWeek Day
    {
      get => __pbn__Day ?? DayOfWeek.Sunday;
      set => __pbn__Day = value;
    }
    public bool ShouldSerializeDay() => __pbn__Day != null;
    public void ResetDay() => __pbn__Day = null;
    private DayOfWeek? __pbn__Day;

    /// <summary>
    /// From and To are MyPhone.Notifications.DateTime messages, not System.DateTime; as plain
    /// reference properties they have no ShouldSerialize pair, and a null value is simply not
    /// written.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2)]
    public global::MyPhone.Notifications.DateTime From { get; set; }

    [global::ProtoBuf.ProtoMember(3)]
    public global::MyPhone.Notifications.DateTime To { get; set; }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  [global::ProtoBuf.ProtoContract()]
  public partial class RequestUpdateFwdProfile : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    /// <summary>
    /// The profile set to apply; if left null, nothing is written for tag 1.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1)]
    public ForwardingProfiles Update { get; set; }

    /// <summary>
    /// Reads as an empty string when absent. Assigning null through the setter also makes it absent
    /// again, so ShouldSerializeTargetExtension turns false and the field is dropped; assigning ""
    /// keeps it present and writes an empty string.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2), global::System.ComponentModel.DefaultValue("")]
    public string TargetExtension
    {
      get => __pbn__TargetExtension ?? "";
      set => __pbn__TargetExtension = value;
    }
    public bool ShouldSerializeTargetExtension() => __pbn__TargetExtension != null;
    public void ResetTargetExtension() => __pbn__TargetExtension = null;
    private string __pbn__TargetExtension;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  [global::ProtoBuf.ProtoContract()]
  public partial class RequestGetFwdProfiles : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    /// <summary>
    /// Uses the same empty-string fallback as RequestUpdateFwdProfile; if this field was never set,
    /// the encoded request has no declared fields at all.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1), global::System.ComponentModel.DefaultValue("")]
    public string TargetExtension
    {
      get => __pbn__TargetExtension ?? "";
      set => __pbn__TargetExtension = value;
    }
    public bool ShouldSerializeTargetExtension() => __pbn__TargetExtension != null;
    public void ResetTargetExtension() => __pbn__TargetExtension = null;
    private string __pbn__TargetExtension;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  [global::ProtoBuf.ProtoContract()]
  public partial class ResponseGetFwdProfiles : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    /// <summary>
    /// The only declared field; if null, the encoded response holds nothing but any retained
    /// extension data.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1)]
    public ForwardingProfiles Profiles { get; set; }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  [global::ProtoBuf.ProtoContract()]
  public partial class RequestUpdateFavorites : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    /// <summary>
    /// Reads NoUpdates when absent. Registration, Registrations, VoiceMail and VoiceMails open with
    /// the same tag-1 ActionType field and the same fallback.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1), global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
    public ActionType Action
    {
      get => __pbn__Action ?? ActionType.NoUpdates;
      set => __pbn__Action = value;
    }
    public bool ShouldSerializeAction() => __pbn__Action != null;
    public void ResetAction() => __pbn__Action = null;
    private ActionType? __pbn__Action;

    /// <summary>
    /// Entries are kept as strings in list order; duplicates are neither removed nor checked.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2)]
    public global::System.Collections.Generic.List<string> ExtensionNumbers { get; } = new global::System.Collections.Generic.List<string>();

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  [global::ProtoBuf.ProtoContract()]
  public partial class Registration : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    [global::ProtoBuf.ProtoMember(1), global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
    public ActionType Action
    {
      get => __pbn__Action ?? ActionType.NoUpdates;
      set => __pbn__Action = value;
    }
    public bool ShouldSerializeAction() => __pbn__Action != null;
    public void ResetAction() => __pbn__Action = null;
    private ActionType? __pbn__Action;

    /// <summary>
    /// Has no DefaultValue attribute and falls back to default(int). An unset Id therefore reads as
    /// 0 with ShouldSerializeId false, while Id = 0 assigned explicitly is written as 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2)]
    public int Id
    {
      get => __pbn__Id ?? default(int);
      set => __pbn__Id = value;
    }
    public bool ShouldSerializeId() => __pbn__Id != null;
    public void ResetId() => __pbn__Id = null;
    private int? __pbn__Id;

    [global::ProtoBuf.ProtoMember(3), global::System.ComponentModel.DefaultValue("")]
    public string Contact
    {
      get => __pbn__Contact ?? "";
      set => __pbn__Contact = value;
    }
    public bool ShouldSerializeContact() => __pbn__Contact != null;
    public void ResetContact() => __pbn__Contact = null;
    private string __pbn__Contact;

    [global::ProtoBuf.ProtoMember(4), global::System.ComponentModel.DefaultValue("")]
    public string SourceAddress
    {
      get => __pbn__SourceAddress ?? "";
      set => __pbn__SourceAddress = value;
    }
    public bool ShouldSerializeSourceAddress() => __pbn__SourceAddress != null;
    public void ResetSourceAddress() => __pbn__SourceAddress = null;
    private string __pbn__SourceAddress;

    [global::ProtoBuf.ProtoMember(5), global::System.ComponentModel.DefaultValue("")]
    public string UserAgent
    {
      get => __pbn__UserAgent ?? "";
      set => __pbn__UserAgent = value;
    }
    public bool ShouldSerializeUserAgent() => __pbn__UserAgent != null;
    public void ResetUserAgent() => __pbn__UserAgent = null;
    private string __pbn__UserAgent;

    /// <summary>
    /// Another namespace DateTime message with no presence helper; null means it is left out.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6)]
    public global::MyPhone.Notifications.DateTime ExpiresAt { get; set; }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  [global::ProtoBuf.ProtoContract()]
  public partial class Registrations : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    [global::ProtoBuf.ProtoMember(1), global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
    public ActionType Action
    {
      get => __pbn__Action ?? ActionType.NoUpdates;
      set => __pbn__Action = value;
    }
    public bool ShouldSerializeAction() => __pbn__Action != null;
    public void ResetAction() => __pbn__Action = null;
    private ActionType? __pbn__Action;

    /// <summary>
    /// Each Registration in Items carries its own Action, separate from the collection-level Action
    /// in tag 1.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2)]
    public global::System.Collections.Generic.List<Registration> Items { get; } = new global::System.Collections.Generic.List<Registration>();

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  [global::ProtoBuf.ProtoContract()]
  public partial class VoiceMail : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    [global::ProtoBuf.ProtoMember(1), global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
    public ActionType Action
    {
      get => __pbn__Action ?? ActionType.NoUpdates;
      set => __pbn__Action = value;
    }
    public bool ShouldSerializeAction() => __pbn__Action != null;
    public void ResetAction() => __pbn__Action = null;
    private ActionType? __pbn__Action;

    [global::ProtoBuf.ProtoMember(2)]
    public int Id
    {
      get => __pbn__Id ?? default(int);
      set => __pbn__Id = value;
    }
    public bool ShouldSerializeId() => __pbn__Id != null;
    public void ResetId() => __pbn__Id = null;
    private int? __pbn__Id;

    /// <summary>
    /// Falls back to VoiceMailFolder when absent, which matches its DefaultValue.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3), global::System.ComponentModel.DefaultValue(UsersFolder.VoiceMailFolder)]
    public UsersFolder Folder
    {
      get => __pbn__Folder ?? UsersFolder.VoiceMailFolder;
      set => __pbn__Folder = value;
    }
    public bool ShouldSerializeFolder() => __pbn__Folder != null;
    public void ResetFolder() => __pbn__Folder = null;
    private UsersFolder? __pbn__Folder;

    [global::ProtoBuf.ProtoMember(4), global::System.ComponentModel.DefaultValue("")]
    public string Filename
    {
      get => __pbn__Filename ?? "";
      set => __pbn__Filename = value;
    }
    public bool ShouldSerializeFilename() => __pbn__Filename != null;
    public void ResetFilename() => __pbn__Filename = null;
    private string __pbn__Filename;

    [global::ProtoBuf.ProtoMember(5), global::System.ComponentModel.DefaultValue("")]
    public string CallerId
    {
      get => __pbn__CallerId ?? "";
      set => __pbn__CallerId = value;
    }
    public bool ShouldSerializeCallerId() => __pbn__CallerId != null;
    public void ResetCallerId() => __pbn__CallerId = null;
    private string __pbn__CallerId;

    [global::ProtoBuf.ProtoMember(6), global::System.ComponentModel.DefaultValue("")]
    public string CallerName
    {
      get => __pbn__CallerName ?? "";
      set => __pbn__CallerName = value;
    }
    public bool ShouldSerializeCallerName() => __pbn__CallerName != null;
    public void ResetCallerName() => __pbn__CallerName = null;
    private string __pbn__CallerName;

    [global::ProtoBuf.ProtoMember(7)]
    public global::MyPhone.Notifications.DateTime ReceivedAt { get; set; }

    /// <summary>
    /// An int that reads 0 when absent; nothing in this code fixes its unit.
    /// </summary>
    [global::ProtoBuf.ProtoMember(8)]
    public int Duration
    {
      get => __pbn__Duration ?? default(int);
      set => __pbn__Duration = value;
    }
    public bool ShouldSerializeDuration() => __pbn__Duration != null;
    public void ResetDuration() => __pbn__Duration = null;
    private int? __pbn__Duration;

    /// <summary>
    /// IsNew, like IsArchived below, reads false when absent. Only ShouldSerializeIsNew shows
    /// whether a message explicitly carried false.
    /// </summary>
    [global::ProtoBuf.ProtoMember(9)]
    public bool IsNew
    {
      get => __pbn__IsNew ?? default(bool);
      set => __pbn__IsNew = value;
    }
    public bool ShouldSerializeIsNew() => __pbn__IsNew != null;
    public void ResetIsNew() => __pbn__IsNew = null;
    private bool? __pbn__IsNew;

    [global::ProtoBuf.ProtoMember(10), global::System.ComponentModel.DefaultValue("")]
    public string Transcription
    {
      get => __pbn__Transcription ?? "";
      set => __pbn__Transcription = value;
    }
    public bool ShouldSerializeTranscription() => __pbn__Transcription != null;
    public void ResetTranscription() => __pbn__Transcription = null;
    private string __pbn__Transcription;

    /// <summary>
    /// A nested Contact message; null when the record carries none, and then it is not written.
    /// </summary>
    [global::ProtoBuf.ProtoMember(11)]
    public Contact CallerContact { get; set; }

    [global::ProtoBuf.ProtoMember(12)]
    public bool IsArchived
    {
      get => __pbn__IsArchived ?? default(bool);
      set => __pbn__IsArchived = value;
    }
    public bool ShouldSerializeIsArchived() => __pbn__IsArchived != null;
    public void ResetIsArchived() => __pbn__IsArchived = null;
    private bool? __pbn__IsArchived;

    [global::ProtoBuf.ProtoMember(13), global::System.ComponentModel.DefaultValue("")]
    public string GroupBox
    {
      get => __pbn__GroupBox ?? "";
      set => __pbn__GroupBox = value;
    }
    public bool ShouldSerializeGroupBox() => __pbn__GroupBox != null;
    public void ResetGroupBox() => __pbn__GroupBox = null;
    private string __pbn__GroupBox;

    [global::ProtoBuf.ProtoMember(14), global::System.ComponentModel.DefaultValue("")]
    public string HeardBy
    {
      get => __pbn__HeardBy ?? "";
      set => __pbn__HeardBy = value;
    }
    public bool ShouldSerializeHeardBy() => __pbn__HeardBy != null;
    public void ResetHeardBy() => __pbn__HeardBy = null;
    private string __pbn__HeardBy;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  [global::ProtoBuf.ProtoContract()]
  public partial class VoiceMails : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    [global::ProtoBuf.ProtoMember(1), global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
    public ActionType Action
    {
      get => __pbn__Action ?? ActionType.NoUpdates;
      set => __pbn__Action = value;
    }
    public bool ShouldSerializeAction() => __pbn__Action != null;
    public void ResetAction() => __pbn__Action = null;
    private ActionType? __pbn__Action;

    /// <summary>
    /// Filled in wire order, so the VoiceMail entries keep the order in which they were encoded.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2)]
    public global::System.Collections.Generic.List<VoiceMail> Items { get; } = new global::System.Collections.Generic.List<VoiceMail>();

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  [global::ProtoBuf.ProtoContract()]
  public partial class RequestGetVoiceMails : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    /// <summary>
    /// After and Before are Timestamp messages; either may be null, and that bound is then not
    /// sent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1)]
    public Timestamp After { get; set; }

    [global::ProtoBuf.ProtoMember(2)]
    public Timestamp Before { get; set; }

    /// <summary>
    /// Offset and Limit both read 0 when absent. Code that must treat a missing Limit differently
    /// from Limit = 0 has to check ShouldSerializeLimit, not the property.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3)]
    public int Offset
    {
      get => __pbn__Offset ?? default(int);
      set => __pbn__Offset = value;
    }
    public bool ShouldSerializeOffset() => __pbn__Offset != null;
    public void ResetOffset() => __pbn__Offset = null;
    private int? __pbn__Offset;

    [global::ProtoBuf.ProtoMember(4)]
    public int Limit
    {
      get => __pbn__Limit ?? default(int);
      set => __pbn__Limit = value;
    }
    public bool ShouldSerializeLimit() => __pbn__Limit != null;
    public void ResetLimit() => __pbn__Limit = null;
    private int? __pbn__Limit;

    [global::ProtoBuf.ProtoMember(5), global::System.ComponentModel.DefaultValue("")]
    public string QueryString
    {
      get => __pbn__QueryString ?? "";
      set => __pbn__QueryString = value;
    }
    public bool ShouldSerializeQueryString() => __pbn__QueryString != null;
    public void ResetQueryString() => __pbn__QueryString = null;
    private string __pbn__QueryString;

    /// <summary>
    /// Reads false when absent; as with the other bools, only its ShouldSerialize method reveals
    /// whether it was sent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6)]
    public bool NewOld
    {
      get => __pbn__NewOld ?? default(bool);
      set => __pbn__NewOld = value;
    }
    public bool ShouldSerializeNewOld() => __pbn__NewOld != null;
    public void ResetNewOld() => __pbn__NewOld = null;
    private bool? __pbn__NewOld;

    /// <summary>
    /// Falls back to 0 when absent, the same as Id in the record types.
    /// </summary>
    [global::ProtoBuf.ProtoMember(7)]
    public int StartFromId
    {
      get => __pbn__StartFromId ?? default(int);
      set => __pbn__StartFromId = value;
    }
    public bool ShouldSerializeStartFromId() => __pbn__StartFromId != null;
    public void ResetStartFromId() => __pbn__StartFromId = null;
    private int? __pbn__StartFromId;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }
}

#pragma warning restore CS1591, CS0612, CS3021

#endregion
