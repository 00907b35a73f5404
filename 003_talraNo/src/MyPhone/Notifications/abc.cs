/*
 * Protobuf-net message contracts for file upload and download, queue call records with their query
 * and update requests, call history parties, and monitor and rights requests. Each class
 * implements IExtensible, so fields that this schema has no member for are kept per instance and
 * can be written back out. Optional strings, enums, bools and ints sit in nullable backing fields.
 * The public getter falls back to a default, ShouldSerializeX reports whether a value was ever
 * assigned, and ResetX clears it. Repeated fields are get-only lists created up front, so
 * deserialization appends into them and readers never see null.
 */
namespace MyPhone.Notifications {
  [global::ProtoBuf.ProtoContract()]
  public class RequestPutFile : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Backing store for wire fields this class does not model; protobuf-net fills it through
    /// GetExtensionObject only when such fields arrive or are added.
    /// </summary>
    private global::ProtoBuf.IExtension? __pbn__extensionData;
    /// <summary>
    /// Called with createIfMissing false, this leaves the field untouched and returns null when
    /// nothing was stored; with true it allocates the store on first use.
    /// </summary>
    global::ProtoBuf.IExtension? global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// IsRequired makes protobuf-net write Folder even when it holds the enum's zero value, so the
    /// receiver always gets field 1. TwosComplement writes it as a plain varint.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Folder", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public UsersFolder Folder { get; set; }

    [global::ProtoBuf.ProtoMember(2, Name=@"FileName")]
    [global::System.ComponentModel.DefaultValue("")]
    public string FileName {
      get => __pbn__FileName ?? "";
      set => __pbn__FileName = value;
    }
    /// <summary>
    /// protobuf-net calls this to decide whether to emit field 2. A null backing field skips it,
    /// but an explicitly assigned "" is still written as an empty string.
    /// </summary>
    public bool ShouldSerializeFileName() => __pbn__FileName != null;
    /// <summary>
    /// Returns the property to the unset state, so the field is omitted on the next write.
    /// </summary>
    public void ResetFileName() => __pbn__FileName = null;
    private string? __pbn__FileName;

    [global::ProtoBuf.ProtoMember(3, Name=@"Content")]
    public byte[]? Content {
      get => __pbn__Content;
      set => __pbn__Content = value;
    }
    public bool ShouldSerializeContent() => __pbn__Content != null;
    public void ResetContent() => __pbn__Content = null;
    private byte[]? __pbn__Content;

    [global::ProtoBuf.ProtoMember(4, Name = "Extension")]
    [global::System.ComponentModel.DefaultValue("")]
    public string? Extension {
      get => __pbn__Extension ?? "";
      set => __pbn__Extension = value;
    }
    public bool ShouldSerializeExtension() => __pbn__Extension != null;
    public void ResetExtension() => __pbn__Extension = null;
    private string? __pbn__Extension;
  }

  [global::ProtoBuf.ProtoContract()]
  public class ResponseFile : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension? __pbn__extensionData;
    global::ProtoBuf.IExtension? global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// The only member of ResponseFile. It behaves like RequestPutFile.Content: null means field 1
    /// is left out, and an empty array is written as an empty field.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, Name=@"Content")]
    public byte[]? Content {
      get => __pbn__Content;
      set => __pbn__Content = value;
    }
    public bool ShouldSerializeContent() => __pbn__Content != null;
    public void ResetContent() => __pbn__Content = null;
    private byte[]? __pbn__Content;
  }

  [global::ProtoBuf.ProtoContract()]
  public class QueueCallRecord : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension? __pbn__extensionData;
    global::ProtoBuf.IExtension? global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// IsRequired means Id is written even when it is 0. With TwosComplement a negative Id becomes
    /// a ten-byte varint rather than a zigzag-encoded one.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Id { get; set; }

    [global::ProtoBuf.ProtoMember(2, Name=@"QueueNumber")]
    [global::System.ComponentModel.DefaultValue("")]
    public string QueueNumber {
      get => __pbn__QueueNumber ?? "";
      set => __pbn__QueueNumber = value;
    }
    public bool ShouldSerializeQueueNumber() => __pbn__QueueNumber != null;
    public void ResetQueueNumber() => __pbn__QueueNumber = null;
    private string? __pbn__QueueNumber;

    /// <summary>
    /// TimeStart is a plain DateTime with no nullable backing field or ShouldSerialize pair, so an
    /// unset time cannot be told apart from default(DateTime).
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, Name=@"TimeStart")]
    public global::System.DateTime TimeStart { get; set; }

    [global::ProtoBuf.ProtoMember(4, Name=@"Waiting")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Waiting {
      get => __pbn__Waiting ?? "";
      set => __pbn__Waiting = value;
    }
    public bool ShouldSerializeWaiting() => __pbn__Waiting != null;
    public void ResetWaiting() => __pbn__Waiting = null;
    private string? __pbn__Waiting;

    [global::ProtoBuf.ProtoMember(5, Name=@"Polling")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Polling {
      get => __pbn__Polling ?? "";
      set => __pbn__Polling = value;
    }
    public bool ShouldSerializePolling() => __pbn__Polling != null;
    public void ResetPolling() => __pbn__Polling = null;
    private string? __pbn__Polling;

    [global::ProtoBuf.ProtoMember(6, Name=@"FromUserPart")]
    [global::System.ComponentModel.DefaultValue("")]
    public string FromUserPart {
      get => __pbn__FromUserPart ?? "";
      set => __pbn__FromUserPart = value;
    }
    public bool ShouldSerializeFromUserPart() => __pbn__FromUserPart != null;
    public void ResetFromUserPart() => __pbn__FromUserPart = null;
    private string? __pbn__FromUserPart;

    [global::ProtoBuf.ProtoMember(7, Name=@"FromDisplayName")]
    [global::System.ComponentModel.DefaultValue("")]
    public string FromDisplayName {
      get => __pbn__FromDisplayName ?? "";
      set => __pbn__FromDisplayName = value;
    }
    public bool ShouldSerializeFromDisplayName() => __pbn__FromDisplayName != null;
    public void ResetFromDisplayName() => __pbn__FromDisplayName = null;
    private string? __pbn__FromDisplayName;

    [global::ProtoBuf.ProtoMember(8, Name=@"DealStatus")]
    [global::System.ComponentModel.DefaultValue(QueueCallDealStatus.NotDealt)]
    public QueueCallDealStatus DealStatus {
      get => __pbn__DealStatus ?? QueueCallDealStatus.NotDealt;
      set => __pbn__DealStatus = value;
    }
    public bool ShouldSerializeDealStatus() => __pbn__DealStatus != null;
    /// <summary>
    /// default of a nullable enum is null, so this clears presence rather than storing the zero
    /// value.
    /// </summary>
    public void ResetDealStatus() => __pbn__DealStatus = default;
    private QueueCallDealStatus? __pbn__DealStatus;

    [global::ProtoBuf.ProtoMember(9, Name=@"IsManager")]
    public bool IsManager {
      get => __pbn__IsManager ?? default;
      set => __pbn__IsManager = value;
    }
    public bool ShouldSerializeIsManager() => __pbn__IsManager != null;
    public void ResetIsManager() => __pbn__IsManager = default;
    private bool? __pbn__IsManager;

    /// <summary>
    /// Queue and User are nested Contact messages. A null reference leaves the field off the wire,
    /// and there is no separate presence flag.
    /// </summary>
    [global::ProtoBuf.ProtoMember(10, Name=@"Queue")]
    public Contact? Queue { get; set; }

    [global::ProtoBuf.ProtoMember(11, Name=@"User")]
    public Contact? User { get; set; }

  }

  [global::ProtoBuf.ProtoContract()]
  public class RequestQueueCalls : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension? __pbn__extensionData;
    global::ProtoBuf.IExtension? global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    [global::ProtoBuf.ProtoMember(1, Name=@"TimeStart")]
    public global::System.DateTime TimeStart { get; set; }

    [global::ProtoBuf.ProtoMember(2, Name=@"RecordLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int RecordLimit {
      get => __pbn__RecordLimit ?? default;
      set => __pbn__RecordLimit = value;
    }
    public bool ShouldSerializeRecordLimit() => __pbn__RecordLimit != null;
    public void ResetRecordLimit() => __pbn__RecordLimit = default;
    private int? __pbn__RecordLimit;

    [global::ProtoBuf.ProtoMember(3, Name=@"RecordOffset", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int RecordOffset {
      get => __pbn__RecordOffset ?? default;
      set => __pbn__RecordOffset = value;
    }
    public bool ShouldSerializeRecordOffset() => __pbn__RecordOffset != null;
    public void ResetRecordOffset() => __pbn__RecordOffset = default;
    private int? __pbn__RecordOffset;

    [global::ProtoBuf.ProtoMember(4, Name=@"Search")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Search {
      get => __pbn__Search ?? "";
      set => __pbn__Search = value;
    }
    public bool ShouldSerializeSearch() => __pbn__Search != null;
    public void ResetSearch() => __pbn__Search = null;
    private string? __pbn__Search;
  }

  [global::ProtoBuf.ProtoContract()]
  public class RequestQueueCallsCount : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension? __pbn__extensionData;
    global::ProtoBuf.IExtension? global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// Field 1, as in RequestQueueCalls. Like that TimeStart it has no presence tracking.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, Name=@"TimeStart")]
    public global::System.DateTime TimeStart { get; set; }

    [global::ProtoBuf.ProtoMember(2, Name=@"Search")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Search {
      get => __pbn__Search ?? "";
      set => __pbn__Search = value;
    }
    public bool ShouldSerializeSearch() => __pbn__Search != null;
    public void ResetSearch() => __pbn__Search = null;
    private string? __pbn__Search;
  }

  [global::ProtoBuf.ProtoContract()]
  public class RequestSetQueueCallData : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension? __pbn__extensionData;
    global::ProtoBuf.IExtension? global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// Only Id is required. The other three fields are optional, so a sender can change just
    /// DealStatus, IsVisible or QueueNumber and leave the rest off the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Id { get; set; }

    [global::ProtoBuf.ProtoMember(2, Name=@"DealStatus")]
    [global::System.ComponentModel.DefaultValue(QueueCallDealStatus.NotDealt)]
    public QueueCallDealStatus DealStatus {
      get => __pbn__DealStatus ?? QueueCallDealStatus.NotDealt;
      set => __pbn__DealStatus = value;
    }
    public bool ShouldSerializeDealStatus() => __pbn__DealStatus != null;
    public void ResetDealStatus() => __pbn__DealStatus = default;
    private QueueCallDealStatus? __pbn__DealStatus;

    [global::ProtoBuf.ProtoMember(3, Name=@"IsVisible")]
    public bool IsVisible {
      get => __pbn__IsVisible ?? default;
      set => __pbn__IsVisible = value;
    }
    public bool ShouldSerializeIsVisible() => __pbn__IsVisible != null;
    public void ResetIsVisible() => __pbn__IsVisible = default;
    private bool? __pbn__IsVisible;

    [global::ProtoBuf.ProtoMember(4, Name=@"QueueNumber")]
    [global::System.ComponentModel.DefaultValue("")]
    public string QueueNumber {
      get => __pbn__QueueNumber ?? "";
      set => __pbn__QueueNumber = value;
    }
    public bool ShouldSerializeQueueNumber() => __pbn__QueueNumber != null;
    public void ResetQueueNumber() => __pbn__QueueNumber = null;
    private string? __pbn__QueueNumber;
  }

  [global::ProtoBuf.ProtoContract()]
  public class RequestSetQueueCallDataBulk : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension? __pbn__extensionData;
    global::ProtoBuf.IExtension? global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// The C# name IdLists differs from the declared Name IdList. The wire identifies the field
    /// only by number 1, so renaming either one leaves the binary format unchanged. A null array
    /// leaves the field out.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, Name=@"IdList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int[]? IdLists { get; set; }

    [global::ProtoBuf.ProtoMember(2, Name=@"QueueNumbers")]
    public global::System.Collections.Generic.List<string> QueueNumbers { get; } = new global::System.Collections.Generic.List<string>();

    [global::ProtoBuf.ProtoMember(3, Name=@"DealStatus")]
    [global::System.ComponentModel.DefaultValue(QueueCallDealStatus.NotDealt)]
    public QueueCallDealStatus DealStatus {
      get => __pbn__DealStatus ?? QueueCallDealStatus.NotDealt;
      set => __pbn__DealStatus = value;
    }
    public bool ShouldSerializeDealStatus() => __pbn__DealStatus != null;
    public void ResetDealStatus() => __pbn__DealStatus = default;
    private QueueCallDealStatus? __pbn__DealStatus;

    [global::ProtoBuf.ProtoMember(4, Name=@"IsVisible")]
    public bool IsVisible {
      get => __pbn__IsVisible ?? default;
      set => __pbn__IsVisible = value;
    }
    public bool ShouldSerializeIsVisible() => __pbn__IsVisible != null;
    public void ResetIsVisible() => __pbn__IsVisible = default;
    private bool? __pbn__IsVisible;
  }

  [global::ProtoBuf.ProtoContract()]
  public class ResponseQueueCalls : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension? __pbn__extensionData;
    global::ProtoBuf.IExtension? global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    [global::ProtoBuf.ProtoMember(1, Name=@"Records")]
    public global::System.Collections.Generic.List<QueueCallRecord> Records { get; } = new global::System.Collections.Generic.List<QueueCallRecord>();

  }

  [global::ProtoBuf.ProtoContract()]
  public class CallHistoryParty : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension? __pbn__extensionData;
    global::ProtoBuf.IExtension? global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// Id is required and always written, including 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Id { get; set; }

    /// <summary>
    /// StartTime, ConnectedAt and EndedAt are plain DateTime values without presence tracking, so
    /// an unset time reads as default(DateTime).
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, Name=@"StartTime")]
    public global::System.DateTime StartTime { get; set; }

    [global::ProtoBuf.ProtoMember(3, Name=@"ConnectedAt")]
    public global::System.DateTime ConnectedAt { get; set; }

    [global::ProtoBuf.ProtoMember(4, Name=@"EndedAt")]
    public global::System.DateTime EndedAt { get; set; }

    /// <summary>
    /// PartyDN, PartyDNName and PartyCallerId are optional strings that read "" when unset.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, Name=@"PartyDN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string PartyDN {
      get => __pbn__PartyDN ?? "";
      set => __pbn__PartyDN = value;
    }
    public bool ShouldSerializePartyDN() => __pbn__PartyDN != null;
    public void ResetPartyDN() => __pbn__PartyDN = null;
    private string? __pbn__PartyDN;

    [global::ProtoBuf.ProtoMember(6, Name=@"PartyDNType")]
    [global::System.ComponentModel.DefaultValue(DnType.None)]
    public DnType PartyDNType {
      get => __pbn__PartyDNType ?? DnType.None;
      set => __pbn__PartyDNType = value;
    }
    public bool ShouldSerializePartyDNType() => __pbn__PartyDNType != null;
    public void ResetPartyDNType() => __pbn__PartyDNType = default;
    private DnType? __pbn__PartyDNType;

    [global::ProtoBuf.ProtoMember(7, Name=@"PartyDNName")]
    [global::System.ComponentModel.DefaultValue("")]
    public string PartyDNName {
      get => __pbn__PartyDNName ?? "";
      set => __pbn__PartyDNName = value;
    }
    public bool ShouldSerializePartyDNName() => __pbn__PartyDNName != null;
    public void ResetPartyDNName() => __pbn__PartyDNName = null;
    private string? __pbn__PartyDNName;

    [global::ProtoBuf.ProtoMember(8, Name=@"PartyCallerId")]
    [global::System.ComponentModel.DefaultValue("")]
    public string PartyCallerId {
      get => __pbn__PartyCallerId ?? "";
      set => __pbn__PartyCallerId = value;
    }
    public bool ShouldSerializePartyCallerId() => __pbn__PartyCallerId != null;
    public void ResetPartyCallerId() => __pbn__PartyCallerId = null;
    private string? __pbn__PartyCallerId;

    [global::ProtoBuf.ProtoMember(9, Name=@"ViaRole")]
    [global::System.ComponentModel.DefaultValue(CallHistoryViaRole.ForwardedBy)]
    public CallHistoryViaRole ViaRole {
      get => __pbn__ViaRole ?? CallHistoryViaRole.ForwardedBy;
      set => __pbn__ViaRole = value;
    }
    public bool ShouldSerializeViaRole() => __pbn__ViaRole != null;
    public void ResetViaRole() => __pbn__ViaRole = default;
    private CallHistoryViaRole? __pbn__ViaRole;

    [global::ProtoBuf.ProtoMember(10, Name=@"ViaDN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ViaDN {
      get => __pbn__ViaDN ?? "";
      set => __pbn__ViaDN = value;
    }
    public bool ShouldSerializeViaDN() => __pbn__ViaDN != null;
    public void ResetViaDN() => __pbn__ViaDN = null;
    private string? __pbn__ViaDN;

    [global::ProtoBuf.ProtoMember(11, Name=@"ViaDNType")]
    [global::System.ComponentModel.DefaultValue(DnType.None)]
    public DnType ViaDNType {
      get => __pbn__ViaDNType ?? DnType.None;
      set => __pbn__ViaDNType = value;
    }
    public bool ShouldSerializeViaDNType() => __pbn__ViaDNType != null;
    public void ResetViaDNType() => __pbn__ViaDNType = default;
    private DnType? __pbn__ViaDNType;

    [global::ProtoBuf.ProtoMember(12, Name=@"ViaDNName")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ViaDNName {
      get => __pbn__ViaDNName ?? "";
      set => __pbn__ViaDNName = value;
    }
    public bool ShouldSerializeViaDNName() => __pbn__ViaDNName != null;
    public void ResetViaDNName() => __pbn__ViaDNName = null;
    private string? __pbn__ViaDNName;

    [global::ProtoBuf.ProtoMember(13, Name=@"ViaCallerId")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ViaCallerId {
      get => __pbn__ViaCallerId ?? "";
      set => __pbn__ViaCallerId = value;
    }
    public bool ShouldSerializeViaCallerId() => __pbn__ViaCallerId != null;
    public void ResetViaCallerId() => __pbn__ViaCallerId = null;
    private string? __pbn__ViaCallerId;

    [global::ProtoBuf.ProtoMember(14, Name=@"CallType")]
    [global::System.ComponentModel.DefaultValue(CallHistoryType.AllCalls)]
    public CallHistoryType CallType {
      get => __pbn__CallType ?? CallHistoryType.AllCalls;
      set => __pbn__CallType = value;
    }
    public bool ShouldSerializeCallType() => __pbn__CallType != null;
    public void ResetCallType() => __pbn__CallType = default;
    private CallHistoryType? __pbn__CallType;

    [global::ProtoBuf.ProtoMember(15, Name=@"PartyContact")]
    public Contact? PartyContact { get; set; }

    [global::ProtoBuf.ProtoMember(16, Name=@"ViaContact")]
    public Contact? ViaContact { get; set; }

  }

  [global::ProtoBuf.ProtoContract()]
  public class CallHistoryConnections : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension? __pbn__extensionData;
    global::ProtoBuf.IExtension? global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    [global::ProtoBuf.ProtoMember(1, Name=@"parties")]
    public global::System.Collections.Generic.List<CallHistoryParty> Parties { get; } = new global::System.Collections.Generic.List<CallHistoryParty>();

  }

  [global::ProtoBuf.ProtoContract()]
  public class RequestCallReport : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension? __pbn__extensionData;
    global::ProtoBuf.IExtension? global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// The only member of RequestCallReport. IsRequired means 0 is still written.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ActiveConnection", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ActiveConnection { get; set; }

  }

  [global::ProtoBuf.ProtoContract()]
  public class RequestMonitor : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension? __pbn__extensionData;
    global::ProtoBuf.IExtension? global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"DN")]
    public string Dn { get; set; }

    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Days", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Days { get; set; }

  }

  [global::ProtoBuf.ProtoContract()]
  public class RequestRights : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension? __pbn__extensionData;
    global::ProtoBuf.IExtension? global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"DN")]
    public string Dn { get; set; }

  }

  [global::ProtoBuf.ProtoContract()]
  public class ResponseRights : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension? __pbn__extensionData;
    global::ProtoBuf.IExtension? global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Monitor")]
    public bool Monitor { get; set; }

  }

}
