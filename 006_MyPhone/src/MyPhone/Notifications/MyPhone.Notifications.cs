/*
 * Defines protobuf-net message contracts for file transfer, queue-call records and updates,
 * call-history parties, call reports, monitoring and rights. Each class follows one pattern: a
 * scalar field is kept in a nullable backing field, and the public property reads it with a
 * fallback value. A ShouldSerializeX method reports whether the field was assigned, and
 * protobuf-net calls it to decide whether to write that field. ResetX clears the field back to
 * unassigned. Repeated fields are get-only lists or arrays, and nested messages are Contact
 * references. Every class also keeps an extension store through IExtensible, so fields it does not
 * declare can be kept across a read and a later write.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace MyPhone.Notifications
{
	/// <summary>
	/// Requests a file by folder, name, extension and item id. None of the four fields is required,
	/// and each one is written only if it has been assigned.
	/// </summary>
	[ProtoContract]
	public class RequestGetFile : IExtensible
	{
		/// <summary>
		/// Holds protobuf-net's store for fields that are on the wire but not declared here. It
		/// starts out null, and only GetExtensionObject touches it.
		/// </summary>
		private IExtension __pbn__extensionData;
		/// <summary>
		/// A null value here means "never assigned". That is how an explicit default, such as
		/// ItemId = 0, is told apart from no value at all.
		/// </summary>
		private UsersFolder? __pbn__Folder;
		private string __pbn__FileName;
		private string __pbn__Extension;
		private int? __pbn__ItemId;

		[ProtoMember(1)]
		[DefaultValue(UsersFolder.VoiceMailFolder)]
		public UsersFolder Folder
		{
			get
			{
				// When Folder is unassigned, this returns the enum's zero value. Reading the
				// property can't show whether the value was set; use ShouldSerializeFolder for
				// that.
				return __pbn__Folder.GetValueOrDefault();
			}
			set
			{
				__pbn__Folder = value;
			}
		}

		/// <summary>
		/// protobuf-net finds this method by its name pattern and skips field 1 when it returns
		/// false. Renaming the method or the property breaks that link.
		/// </summary>
		public bool ShouldSerializeFolder()
		{
			return __pbn__Folder.HasValue;
		}

		/// <summary>
		/// Makes Folder unassigned again, so the getter falls back and the field is no longer
		/// written.
		/// </summary>
		public void ResetFolder()
		{
			__pbn__Folder = null;
		}

		[ProtoMember(2)]
		[DefaultValue("")]
		public string FileName
		{
			get
			{
				// Callers never see null. If the backing field is null, the getter returns "", so
				// an unset name and an empty one read the same.
				return __pbn__FileName ?? "";
			}
			set
			{
				__pbn__FileName = value;
			}
		}

		/// <summary>
		/// Presence depends on null, not on emptiness. FileName = "" makes this true and writes an
		/// empty string, while ResetFileName makes it false even though the getter still returns
		/// "".
		/// </summary>
		public bool ShouldSerializeFileName()
		{
			return __pbn__FileName != null;
		}

		public void ResetFileName()
		{
			__pbn__FileName = null;
		}

		[ProtoMember(3)]
		[DefaultValue("")]
		public string Extension
		{
			get
			{
				return __pbn__Extension ?? "";
			}
			set
			{
				__pbn__Extension = value;
			}
		}

		public bool ShouldSerializeExtension()
		{
			return __pbn__Extension != null;
		}

		public void ResetExtension()
		{
			__pbn__Extension = null;
		}

		/// <summary>
		/// There is no DefaultValue here. An unset ItemId reads as 0, exactly like an assigned 0,
		/// and only ShouldSerializeItemId tells them apart.
		/// </summary>
		[ProtoMember(4)]
		public int ItemId
		{
			get
			{
				return __pbn__ItemId.GetValueOrDefault();
			}
			set
			{
				__pbn__ItemId = value;
			}
		}

		public bool ShouldSerializeItemId()
		{
			return __pbn__ItemId.HasValue;
		}

		public void ResetItemId()
		{
			__pbn__ItemId = null;
		}

		/// <summary>
		/// Hands protobuf-net the extension store, which is passed by ref so the library can create
		/// it and put it in the field. It is created only when createIfMissing is true; otherwise a
		/// missing store stays missing.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		}
	}

	/// <summary>
	/// Uploads file bytes to a folder under a name and extension. It has the same folder, name and
	/// extension presence rules as RequestGetFile, plus a Content field.
	/// </summary>
	[ProtoContract]
	public class RequestPutFile : IExtensible
	{
		private IExtension __pbn__extensionData;
		private UsersFolder? __pbn__Folder;
		private string __pbn__FileName;
		private byte[] __pbn__Content;
		private string __pbn__Extension;

		[ProtoMember(1)]
		[DefaultValue(UsersFolder.VoiceMailFolder)]
		public UsersFolder Folder
		{
			get
			{
				return __pbn__Folder.GetValueOrDefault();
			}
			set
			{
				__pbn__Folder = value;
			}
		}

		public bool ShouldSerializeFolder()
		{
			return __pbn__Folder.HasValue;
		}

		public void ResetFolder()
		{
			__pbn__Folder = null;
		}

		[ProtoMember(2)]
		[DefaultValue("")]
		public string FileName
		{
			get
			{
				return __pbn__FileName ?? "";
			}
			set
			{
				__pbn__FileName = value;
			}
		}

		public bool ShouldSerializeFileName()
		{
			return __pbn__FileName != null;
		}

		public void ResetFileName()
		{
			__pbn__FileName = null;
		}

		/// <summary>
		/// Unlike the string properties, Content has no fallback. It returns null when unset, so
		/// callers must check for null before using the array.
		/// </summary>
		[ProtoMember(3)]
		public byte[] Content
		{
			get
			{
				return __pbn__Content;
			}
			set
			{
				__pbn__Content = value;
			}
		}

		/// <summary>
		/// An empty array is not null, so it counts as present and is written as a zero-length
		/// field. Only null leaves the field out.
		/// </summary>
		public bool ShouldSerializeContent()
		{
			return __pbn__Content != null;
		}

		public void ResetContent()
		{
			__pbn__Content = null;
		}

		[ProtoMember(4)]
		[DefaultValue("")]
		public string Extension
		{
			get
			{
				return __pbn__Extension ?? "";
			}
			set
			{
				__pbn__Extension = value;
			}
		}

		public bool ShouldSerializeExtension()
		{
			return __pbn__Extension != null;
		}

		public void ResetExtension()
		{
			__pbn__Extension = null;
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		}
	}

	/// <summary>
	/// Carries back a single byte payload. It is null if the sender never assigned it.
	/// </summary>
	[ProtoContract]
	public class ResponseFile : IExtensible
	{
		private IExtension __pbn__extensionData;
		private byte[] __pbn__Content;

		[ProtoMember(1)]
		public byte[] Content
		{
			get
			{
				return __pbn__Content;
			}
			set
			{
				__pbn__Content = value;
			}
		}

		public bool ShouldSerializeContent()
		{
			return __pbn__Content != null;
		}

		public void ResetContent()
		{
			__pbn__Content = null;
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		}
	}

	/// <summary>
	/// One queued-call entry. It has an integer id, queue number, start time, Waiting and Polling
	/// strings, caller identity, deal status, a manager flag and two nested Contact messages.
	/// </summary>
	[ProtoContract]
	public class QueueCallRecord : IExtensible
	{
		private IExtension __pbn__extensionData;
		private int? __pbn__Id;
		private string __pbn__QueueNumber;
		private string __pbn__Waiting;
		private string __pbn__Polling;
		private string __pbn__FromUserPart;
		private string __pbn__FromDisplayName;
		private QueueCallDealStatus? __pbn__DealStatus;
		private bool? __pbn__IsManager;

		[ProtoMember(1)]
		public int Id
		{
			get
			{
				return __pbn__Id.GetValueOrDefault();
			}
			set
			{
				__pbn__Id = value;
			}
		}

		public bool ShouldSerializeId()
		{
			return __pbn__Id.HasValue;
		}

		public void ResetId()
		{
			__pbn__Id = null;
		}

		[ProtoMember(2)]
		[DefaultValue("")]
		public string QueueNumber
		{
			get
			{
				return __pbn__QueueNumber ?? "";
			}
			set
			{
				__pbn__QueueNumber = value;
			}
		}

		public bool ShouldSerializeQueueNumber()
		{
			return __pbn__QueueNumber != null;
		}

		public void ResetQueueNumber()
		{
			__pbn__QueueNumber = null;
		}

		/// <summary>
		/// This is a plain auto-property with no presence tracking and no Reset or ShouldSerialize
		/// method. A never-assigned value and default(DateTime) can't be told apart here.
		/// </summary>
		[ProtoMember(3)]
		public DateTime TimeStart { get; set; }

		[ProtoMember(4)]
		[DefaultValue("")]
		public string Waiting
		{
			get
			{
				return __pbn__Waiting ?? "";
			}
			set
			{
				__pbn__Waiting = value;
			}
		}

		public bool ShouldSerializeWaiting()
		{
			return __pbn__Waiting != null;
		}

		public void ResetWaiting()
		{
			__pbn__Waiting = null;
		}

		[ProtoMember(5)]
		[DefaultValue("")]
		public string Polling
		{
			get
			{
				return __pbn__Polling ?? "";
			}
			set
			{
				__pbn__Polling = value;
			}
		}

		public bool ShouldSerializePolling()
		{
			return __pbn__Polling != null;
		}

		public void ResetPolling()
		{
			__pbn__Polling = null;
		}

		[ProtoMember(6)]
		[DefaultValue("")]
		public string FromUserPart
		{
			get
			{
				return __pbn__FromUserPart ?? "";
			}
			set
			{
				__pbn__FromUserPart = value;
			}
		}

		public bool ShouldSerializeFromUserPart()
		{
			return __pbn__FromUserPart != null;
		}

		public void ResetFromUserPart()
		{
			__pbn__FromUserPart = null;
		}

		[ProtoMember(7)]
		[DefaultValue("")]
		public string FromDisplayName
		{
			get
			{
				return __pbn__FromDisplayName ?? "";
			}
			set
			{
				__pbn__FromDisplayName = value;
			}
		}

		public bool ShouldSerializeFromDisplayName()
		{
			return __pbn__FromDisplayName != null;
		}

		public void ResetFromDisplayName()
		{
			__pbn__FromDisplayName = null;
		}

		/// <summary>
		/// When DealStatus is unassigned, the getter returns the enum's zero value.
		/// ShouldSerializeDealStatus is the only way to tell unset from set.
		/// </summary>
		[ProtoMember(8)]
		[DefaultValue(QueueCallDealStatus.NotDealt)]
		public QueueCallDealStatus DealStatus
		{
			get
			{
				return __pbn__DealStatus.GetValueOrDefault();
			}
			set
			{
				__pbn__DealStatus = value;
			}
		}

		public bool ShouldSerializeDealStatus()
		{
			return __pbn__DealStatus.HasValue;
		}

		public void ResetDealStatus()
		{
			__pbn__DealStatus = null;
		}

		/// <summary>
		/// A bool? backing field lets an assigned false be written, while an unassigned flag is
		/// left out. Both read as false through the property.
		/// </summary>
		[ProtoMember(9)]
		public bool IsManager
		{
			get
			{
				return __pbn__IsManager.GetValueOrDefault();
			}
			set
			{
				__pbn__IsManager = value;
			}
		}

		public bool ShouldSerializeIsManager()
		{
			return __pbn__IsManager.HasValue;
		}

		public void ResetIsManager()
		{
			__pbn__IsManager = null;
		}

		/// <summary>
		/// These are nested messages. A null reference means the field is absent, and it has no
		/// ShouldSerialize method because null already carries that meaning.
		/// </summary>
		[ProtoMember(10)]
		public Contact Queue { get; set; }

		[ProtoMember(11)]
		public Contact User { get; set; }

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		}
	}

	/// <summary>
	/// Queries queue calls by start time, with a record limit, record offset and search text.
	/// </summary>
	[ProtoContract]
	public class RequestQueueCalls : IExtensible
	{
		private IExtension __pbn__extensionData;
		private int? __pbn__RecordLimit;
		private int? __pbn__RecordOffset;
		private string __pbn__Search;

		/// <summary>
		/// This has no presence tracking, so it is always a DateTime value even when never set.
		/// </summary>
		[ProtoMember(1)]
		public DateTime TimeStart { get; set; }

		/// <summary>
		/// An unset RecordLimit and an explicit 0 both read as 0. Only the assigned one is written,
		/// through ShouldSerializeRecordLimit.
		/// </summary>
		[ProtoMember(2)]
		public int RecordLimit
		{
			get
			{
				return __pbn__RecordLimit.GetValueOrDefault();
			}
			set
			{
				__pbn__RecordLimit = value;
			}
		}

		public bool ShouldSerializeRecordLimit()
		{
			return __pbn__RecordLimit.HasValue;
		}

		public void ResetRecordLimit()
		{
			__pbn__RecordLimit = null;
		}

		[ProtoMember(3)]
		public int RecordOffset
		{
			get
			{
				return __pbn__RecordOffset.GetValueOrDefault();
			}
			set
			{
				__pbn__RecordOffset = value;
			}
		}

		public bool ShouldSerializeRecordOffset()
		{
			return __pbn__RecordOffset.HasValue;
		}

		public void ResetRecordOffset()
		{
			__pbn__RecordOffset = null;
		}

		[ProtoMember(4)]
		[DefaultValue("")]
		public string Search
		{
			get
			{
				return __pbn__Search ?? "";
			}
			set
			{
				__pbn__Search = value;
			}
		}

		public bool ShouldSerializeSearch()
		{
			return __pbn__Search != null;
		}

		public void ResetSearch()
		{
			__pbn__Search = null;
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		}
	}

	/// <summary>
	/// Takes the same TimeStart and Search inputs as RequestQueueCalls, without the limit and
	/// offset fields.
	/// </summary>
	[ProtoContract]
	public class RequestQueueCallsCount : IExtensible
	{
		private IExtension __pbn__extensionData;
		private string __pbn__Search;

		[ProtoMember(1)]
		public DateTime TimeStart { get; set; }

		[ProtoMember(2)]
		[DefaultValue("")]
		public string Search
		{
			get
			{
				return __pbn__Search ?? "";
			}
			set
			{
				__pbn__Search = value;
			}
		}

		public bool ShouldSerializeSearch()
		{
			return __pbn__Search != null;
		}

		public void ResetSearch()
		{
			__pbn__Search = null;
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		}
	}

	/// <summary>
	/// Updates one queue call by Id. Each of DealStatus, IsVisible and QueueNumber is written only
	/// once assigned, so a message can carry any subset of them. For example, assigning only
	/// IsVisible = false writes fields 1 and 3 and leaves 2 and 4 out.
	/// </summary>
	[ProtoContract]
	public class RequestSetQueueCallData : IExtensible
	{
		private IExtension __pbn__extensionData;
		private int? __pbn__Id;
		private QueueCallDealStatus? __pbn__DealStatus;
		private bool? __pbn__IsVisible;
		private string __pbn__QueueNumber;

		[ProtoMember(1)]
		public int Id
		{
			get
			{
				return __pbn__Id.GetValueOrDefault();
			}
			set
			{
				__pbn__Id = value;
			}
		}

		public bool ShouldSerializeId()
		{
			return __pbn__Id.HasValue;
		}

		public void ResetId()
		{
			__pbn__Id = null;
		}

		[ProtoMember(2)]
		[DefaultValue(QueueCallDealStatus.NotDealt)]
		public QueueCallDealStatus DealStatus
		{
			get
			{
				return __pbn__DealStatus.GetValueOrDefault();
			}
			set
			{
				__pbn__DealStatus = value;
			}
		}

		public bool ShouldSerializeDealStatus()
		{
			return __pbn__DealStatus.HasValue;
		}

		public void ResetDealStatus()
		{
			__pbn__DealStatus = null;
		}

		[ProtoMember(3)]
		public bool IsVisible
		{
			get
			{
				return __pbn__IsVisible.GetValueOrDefault();
			}
			set
			{
				__pbn__IsVisible = value;
			}
		}

		public bool ShouldSerializeIsVisible()
		{
			return __pbn__IsVisible.HasValue;
		}

		public void ResetIsVisible()
		{
			__pbn__IsVisible = null;
		}

		[ProtoMember(4)]
		[DefaultValue("")]
		public string QueueNumber
		{
			get
			{
				return __pbn__QueueNumber ?? "";
			}
			set
			{
				__pbn__QueueNumber = value;
			}
		}

		public bool ShouldSerializeQueueNumber()
		{
			return __pbn__QueueNumber != null;
		}

		public void ResetQueueNumber()
		{
			__pbn__QueueNumber = null;
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		}
	}

	/// <summary>
	/// This is the multi-record form of RequestSetQueueCallData. It takes a list of ids and a list
	/// of queue numbers, plus one DealStatus and one IsVisible value with the same presence rules.
	/// </summary>
	[ProtoContract]
	public class RequestSetQueueCallDataBulk : IExtensible
	{
		private IExtension __pbn__extensionData;
		private QueueCallDealStatus? __pbn__DealStatus;
		private bool? __pbn__IsVisible;

		/// <summary>
		/// The field is identified on the wire by number 1. Name only sets the schema name
		/// "IdList", so renaming the C# property doesn't change the encoding. Because the array has
		/// a setter, it can be null, and null means the field is absent.
		/// </summary>
		[ProtoMember(1, Name = "IdList")]
		public int[] IdLists { get; set; }

		/// <summary>
		/// This list is get-only and starts out empty, so it is never null. Deserialization appends
		/// into this instance, and callers add to it instead of replacing it.
		/// </summary>
		[ProtoMember(2)]
		public List<string> QueueNumbers { get; } = new List<string>();

		[ProtoMember(3)]
		[DefaultValue(QueueCallDealStatus.NotDealt)]
		public QueueCallDealStatus DealStatus
		{
			get
			{
				return __pbn__DealStatus.GetValueOrDefault();
			}
			set
			{
				__pbn__DealStatus = value;
			}
		}

		public bool ShouldSerializeDealStatus()
		{
			return __pbn__DealStatus.HasValue;
		}

		public void ResetDealStatus()
		{
			__pbn__DealStatus = null;
		}

		[ProtoMember(4)]
		public bool IsVisible
		{
			get
			{
				return __pbn__IsVisible.GetValueOrDefault();
			}
			set
			{
				__pbn__IsVisible = value;
			}
		}

		public bool ShouldSerializeIsVisible()
		{
			return __pbn__IsVisible.HasValue;
		}

		public void ResetIsVisible()
		{
			__pbn__IsVisible = null;
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		}
	}

	/// <summary>
	/// Wraps the repeated QueueCallRecord results in one get-only list that is never null.
	/// </summary>
	[ProtoContract]
	public class ResponseQueueCalls : IExtensible
	{
		private IExtension __pbn__extensionData;

		[ProtoMember(1)]
		public List<QueueCallRecord> Records { get; } = new List<QueueCallRecord>();

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		}
	}

	/// <summary>
	/// One party row of a call's history. It holds an id, start, connect and end times, and the
	/// party's DN, type, name and caller id. It also holds a "via" party with its role, DN, type,
	/// name and caller id, the call type, and nested contacts for both sides.
	/// </summary>
	[ProtoContract]
	public class CallHistoryParty : IExtensible
	{
		private IExtension __pbn__extensionData;
		private int? __pbn__Id;
		private string __pbn__PartyDN;
		private DnType? __pbn__PartyDNType;
		private string __pbn__PartyDNName;
		private string __pbn__PartyCallerId;
		private CallHistoryViaRole? __pbn__ViaRole;
		private string __pbn__ViaDN;
		private DnType? __pbn__ViaDNType;
		private string __pbn__ViaDNName;
		private string __pbn__ViaCallerId;
		private CallHistoryType? __pbn__CallType;

		[ProtoMember(1)]
		public int Id
		{
			get
			{
				return __pbn__Id.GetValueOrDefault();
			}
			set
			{
				__pbn__Id = value;
			}
		}

		public bool ShouldSerializeId()
		{
			return __pbn__Id.HasValue;
		}

		public void ResetId()
		{
			__pbn__Id = null;
		}

		/// <summary>
		/// The three DateTime members have no presence flags, so an unset time reads as
		/// default(DateTime).
		/// </summary>
		[ProtoMember(2)]
		public DateTime StartTime { get; set; }

		[ProtoMember(3)]
		public DateTime ConnectedAt { get; set; }

		[ProtoMember(4)]
		public DateTime EndedAt { get; set; }

		[ProtoMember(5)]
		[DefaultValue("")]
		public string PartyDN
		{
			get
			{
				return __pbn__PartyDN ?? "";
			}
			set
			{
				__pbn__PartyDN = value;
			}
		}

		public bool ShouldSerializePartyDN()
		{
			return __pbn__PartyDN != null;
		}

		public void ResetPartyDN()
		{
			__pbn__PartyDN = null;
		}

		[ProtoMember(6)]
		[DefaultValue(DnType.None)]
		public DnType PartyDNType
		{
			get
			{
				return __pbn__PartyDNType.GetValueOrDefault();
			}
			set
			{
				__pbn__PartyDNType = value;
			}
		}

		public bool ShouldSerializePartyDNType()
		{
			return __pbn__PartyDNType.HasValue;
		}

		public void ResetPartyDNType()
		{
			__pbn__PartyDNType = null;
		}

		[ProtoMember(7)]
		[DefaultValue("")]
		public string PartyDNName
		{
			get
			{
				return __pbn__PartyDNName ?? "";
			}
			set
			{
				__pbn__PartyDNName = value;
			}
		}

		public bool ShouldSerializePartyDNName()
		{
			return __pbn__PartyDNName != null;
		}

		public void ResetPartyDNName()
		{
			__pbn__PartyDNName = null;
		}

		[ProtoMember(8)]
		[DefaultValue("")]
		public string PartyCallerId
		{
			get
			{
				return __pbn__PartyCallerId ?? "";
			}
			set
			{
				__pbn__PartyCallerId = value;
			}
		}

		public bool ShouldSerializePartyCallerId()
		{
			return __pbn__PartyCallerId != null;
		}

		public void ResetPartyCallerId()
		{
			__pbn__PartyCallerId = null;
		}

		[ProtoMember(9)]
		[DefaultValue(CallHistoryViaRole.ForwardedBy)]
		public CallHistoryViaRole ViaRole
		{
			get
			{
				// Unlike the other enum getters, this one uses ?? to fall back to ForwardedBy,
				// which matches its DefaultValue attribute instead of the enum's zero value. If
				// the field is unassigned, it reads as ForwardedBy, and ShouldSerializeViaRole
				// returns false.
				return __pbn__ViaRole ?? CallHistoryViaRole.ForwardedBy;
			}
			set
			{
				__pbn__ViaRole = value;
			}
		}

		public bool ShouldSerializeViaRole()
		{
			return __pbn__ViaRole.HasValue;
		}

		public void ResetViaRole()
		{
			__pbn__ViaRole = null;
		}

		[ProtoMember(10)]
		[DefaultValue("")]
		public string ViaDN
		{
			get
			{
				return __pbn__ViaDN ?? "";
			}
			set
			{
				__pbn__ViaDN = value;
			}
		}

		public bool ShouldSerializeViaDN()
		{
			return __pbn__ViaDN != null;
		}

		public void ResetViaDN()
		{
			__pbn__ViaDN = null;
		}

		[ProtoMember(11)]
		[DefaultValue(DnType.None)]
		public DnType ViaDNType
		{
			get
			{
				return __pbn__ViaDNType.GetValueOrDefault();
			}
			set
			{
				__pbn__ViaDNType = value;
			}
		}

		public bool ShouldSerializeViaDNType()
		{
			return __pbn__ViaDNType.HasValue;
		}

		public void ResetViaDNType()
		{
			__pbn__ViaDNType = null;
		}

		[ProtoMember(12)]
		[DefaultValue("")]
		public string ViaDNName
		{
			get
			{
				return __pbn__ViaDNName ?? "";
			}
			set
			{
				__pbn__ViaDNName = value;
			}
		}

		public bool ShouldSerializeViaDNName()
		{
			return __pbn__ViaDNName != null;
		}

		public void ResetViaDNName()
		{
			__pbn__ViaDNName = null;
		}

		[ProtoMember(13)]
		[DefaultValue("")]
		public string ViaCallerId
		{
			get
			{
				return __pbn__ViaCallerId ?? "";
			}
			set
			{
				__pbn__ViaCallerId = value;
			}
		}

		public bool ShouldSerializeViaCallerId()
		{
			return __pbn__ViaCallerId != null;
		}

		public void ResetViaCallerId()
		{
			__pbn__ViaCallerId = null;
		}

		/// <summary>
		/// The unset case returns the enum's zero value through GetValueOrDefault, not an explicit
		/// fallback like ViaRole.
		/// </summary>
		[ProtoMember(14)]
		[DefaultValue(CallHistoryType.AllCalls)]
		public CallHistoryType CallType
		{
			get
			{
				return __pbn__CallType.GetValueOrDefault();
			}
			set
			{
				__pbn__CallType = value;
			}
		}

		public bool ShouldSerializeCallType()
		{
			return __pbn__CallType.HasValue;
		}

		public void ResetCallType()
		{
			__pbn__CallType = null;
		}

		/// <summary>
		/// These two independent nested Contact messages stand for the party and the via side.
		/// Either one may be null and left out.
		/// </summary>
		[ProtoMember(15)]
		public Contact PartyContact { get; set; }

		[ProtoMember(16)]
		public Contact ViaContact { get; set; }

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		}
	}

	/// <summary>
	/// Groups the CallHistoryParty rows under field 1, whose schema name is "parties". The list is
	/// get-only and never null.
	/// </summary>
	[ProtoContract]
	public class CallHistoryConnections : IExtensible
	{
		private IExtension __pbn__extensionData;

		[ProtoMember(1, Name = "parties")]
		public List<CallHistoryParty> Parties { get; } = new List<CallHistoryParty>();

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		}
	}

	/// <summary>
	/// Asks for a report by one integer, ActiveConnection. An unset value reads as 0 and is not
	/// written.
	/// </summary>
	[ProtoContract]
	public class RequestCallReport : IExtensible
	{
		private IExtension __pbn__extensionData;
		private int? __pbn__ActiveConnection;

		[ProtoMember(1)]
		public int ActiveConnection
		{
			get
			{
				return __pbn__ActiveConnection.GetValueOrDefault();
			}
			set
			{
				__pbn__ActiveConnection = value;
			}
		}

		public bool ShouldSerializeActiveConnection()
		{
			return __pbn__ActiveConnection.HasValue;
		}

		public void ResetActiveConnection()
		{
			__pbn__ActiveConnection = null;
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		}
	}

	/// <summary>
	/// Carries a DN string, whose schema name is "DN", and a day count. The string getter returns
	/// "" when unset, and presence follows the null rule used throughout.
	/// </summary>
	[ProtoContract]
	public class RequestMonitor : IExtensible
	{
		private IExtension __pbn__extensionData;
		private string __pbn__Dn;
		private int? __pbn__Days;

		[ProtoMember(1, Name = "DN")]
		[DefaultValue("")]
		public string Dn
		{
			get
			{
				return __pbn__Dn ?? "";
			}
			set
			{
				__pbn__Dn = value;
			}
		}

		public bool ShouldSerializeDn()
		{
			return __pbn__Dn != null;
		}

		public void ResetDn()
		{
			__pbn__Dn = null;
		}

		/// <summary>
		/// An unset Days and an assigned 0 both read as 0, and only the assigned value is written.
		/// </summary>
		[ProtoMember(2)]
		public int Days
		{
			get
			{
				return __pbn__Days.GetValueOrDefault();
			}
			set
			{
				__pbn__Days = value;
			}
		}

		public bool ShouldSerializeDays()
		{
			return __pbn__Days.HasValue;
		}

		public void ResetDays()
		{
			__pbn__Days = null;
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		}
	}

	/// <summary>
	/// Asks for rights on a single DN, with the same string presence rules as RequestMonitor.Dn.
	/// </summary>
	[ProtoContract]
	public class RequestRights : IExtensible
	{
		private IExtension __pbn__extensionData;
		private string __pbn__Dn;

		[ProtoMember(1, Name = "DN")]
		[DefaultValue("")]
		public string Dn
		{
			get
			{
				return __pbn__Dn ?? "";
			}
			set
			{
				__pbn__Dn = value;
			}
		}

		public bool ShouldSerializeDn()
		{
			return __pbn__Dn != null;
		}

		public void ResetDn()
		{
			__pbn__Dn = null;
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		}
	}

	/// <summary>
	/// Returns one Monitor flag. An unassigned flag reads as false and is left out, while an
	/// assigned false is written.
	/// </summary>
	[ProtoContract]
	public class ResponseRights : IExtensible
	{
		private IExtension __pbn__extensionData;
		private bool? __pbn__Monitor;

		[ProtoMember(1)]
		public bool Monitor
		{
			get
			{
				return __pbn__Monitor.GetValueOrDefault();
			}
			set
			{
				__pbn__Monitor = value;
			}
		}

		public bool ShouldSerializeMonitor()
		{
			return __pbn__Monitor.HasValue;
		}

		public void ResetMonitor()
		{
			__pbn__Monitor = null;
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		}
	}
}
