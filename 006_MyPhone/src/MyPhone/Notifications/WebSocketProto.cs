/*
 * Declares protobuf-net message contracts for a login request and its reply, a logout, a
 * timestamp, a calendar date-time and a call-forwarding profile with its nested rule types. Each
 * scalar field is kept in a nullable backing field. Its getter returns a fallback when that field
 * is null. protobuf-net finds the matching ShouldSerialize and Reset methods by name and uses them
 * to decide whether the field is written at all. Nested messages are composed by reference:
 * ForwardingProfile holds the Available, Away and Exceptions blocks, and those hold
 * ForwardDestination targets. Instances share no state; each one also keeps its own store of
 * unknown fields.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace MyPhone.Notifications
{
	/// <summary>
	/// Five string fields numbered 1 to 5, all marked Obsolete, so any code touching them compiles
	/// with a warning; the numbers, not the property names, are what a peer matches when decoding.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public class Login : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Stays null until GetExtensionObject is asked to create it; it then holds field numbers
		/// read from the wire that no member maps to, so decoding and re-encoding the message
		/// carries them along instead of dropping them.
		/// </summary>
		private global::ProtoBuf.IExtension __pbn__extensionData;
		/// <summary>
		/// Explicit interface implementation, so the store is reachable only through IExtensible;
		/// with createIfMissing false it returns the current value, which is null when no unknown
		/// field was read.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		[global::ProtoBuf.ProtoMember(1)]
		[global::System.ComponentModel.DefaultValue("")]
		[global::System.Obsolete]
		public string User
		{
			// Null means never set or absent on the wire; the getter turns that into an empty
			// string, so an absent field and a sent empty string look the same here and only
			// ShouldSerializeUser tells them apart.
			get => __pbn__User ?? "";
			set => __pbn__User = value;
		}
		/// <summary>
		/// protobuf-net calls this by naming convention before writing field 1. Example: after User
		/// = "" it returns true and an empty string field is written, while on a fresh instance it
		/// returns false and nothing is written.
		/// </summary>
		public bool ShouldSerializeUser() => __pbn__User != null;
		/// <summary>
		/// Returns the field to the absent state; assigning an empty string instead would still
		/// count as present and be written.
		/// </summary>
		public void ResetUser() => __pbn__User = null;
		private string __pbn__User;

		[global::ProtoBuf.ProtoMember(2)]
		[global::System.ComponentModel.DefaultValue("")]
		[global::System.Obsolete]
		public string Password
		{
			get => __pbn__Password ?? "";
			set => __pbn__Password = value;
		}
		public bool ShouldSerializePassword() => __pbn__Password != null;
		public void ResetPassword() => __pbn__Password = null;
		private string __pbn__Password;

		[global::ProtoBuf.ProtoMember(3)]
		[global::System.ComponentModel.DefaultValue("")]
		[global::System.Obsolete]
		public string ClientVersion
		{
			get => __pbn__ClientVersion ?? "";
			set => __pbn__ClientVersion = value;
		}
		public bool ShouldSerializeClientVersion() => __pbn__ClientVersion != null;
		public void ResetClientVersion() => __pbn__ClientVersion = null;
		private string __pbn__ClientVersion;

		[global::ProtoBuf.ProtoMember(4)]
		[global::System.ComponentModel.DefaultValue("")]
		[global::System.Obsolete]
		public string ClientInfo
		{
			get => __pbn__ClientInfo ?? "";
			set => __pbn__ClientInfo = value;
		}
		public bool ShouldSerializeClientInfo() => __pbn__ClientInfo != null;
		public void ResetClientInfo() => __pbn__ClientInfo = null;
		private string __pbn__ClientInfo;

		[global::ProtoBuf.ProtoMember(5)]
		[global::System.ComponentModel.DefaultValue("")]
		[global::System.Obsolete]
		public string ProtocolVersion
		{
			get => __pbn__ProtocolVersion ?? "";
			set => __pbn__ProtocolVersion = value;
		}
		public bool ShouldSerializeProtocolVersion() => __pbn__ProtocolVersion != null;
		public void ResetProtocolVersion() => __pbn__ProtocolVersion = null;
		private string __pbn__ProtocolVersion;
	}

	/// <summary>
	/// Login reply with twelve numbered fields; only IsAuthenticated and ValidationMessage carry no
	/// Obsolete mark, so only they can be used without compiler warnings.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public class LoginInfo : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		[global::ProtoBuf.ProtoMember(1)]
		[global::System.Obsolete]
		public int ExtensionId
		{
			// The nullable backing lets an explicit zero travel: ExtensionId = 0 stores 0,
			// ShouldSerializeExtensionId returns true and 0 is written, whereas an unset value
			// also reads as 0 but is left out.
			get => __pbn__ExtensionId ?? default;
			set => __pbn__ExtensionId = value;
		}
		public bool ShouldSerializeExtensionId() => __pbn__ExtensionId != null;
		public void ResetExtensionId() => __pbn__ExtensionId = null;
		private int? __pbn__ExtensionId;

		[global::ProtoBuf.ProtoMember(2)]
		public bool IsAuthenticated
		{
			// Reads false both when false was sent and when field 2 was missing, so a reply
			// without the field looks like a refusal; ShouldSerializeIsAuthenticated shows whether
			// the field actually arrived.
			get => __pbn__IsAuthenticated ?? default;
			set => __pbn__IsAuthenticated = value;
		}
		public bool ShouldSerializeIsAuthenticated() => __pbn__IsAuthenticated != null;
		public void ResetIsAuthenticated() => __pbn__IsAuthenticated = null;
		private bool? __pbn__IsAuthenticated;

		[global::ProtoBuf.ProtoMember(3)]
		[global::System.ComponentModel.DefaultValue("")]
		public string ValidationMessage
		{
			// Empty when field 3 was absent; an empty string therefore does not show whether the
			// server sent a message.
			get => __pbn__ValidationMessage ?? "";
			set => __pbn__ValidationMessage = value;
		}
		public bool ShouldSerializeValidationMessage() => __pbn__ValidationMessage != null;
		public void ResetValidationMessage() => __pbn__ValidationMessage = null;
		private string __pbn__ValidationMessage;

		[global::ProtoBuf.ProtoMember(4)]
		[global::System.ComponentModel.DefaultValue("")]
		[global::System.Obsolete]
		public string Nonce
		{
			get => __pbn__Nonce ?? "";
			set => __pbn__Nonce = value;
		}
		public bool ShouldSerializeNonce() => __pbn__Nonce != null;
		public void ResetNonce() => __pbn__Nonce = null;
		private string __pbn__Nonce;

		[global::ProtoBuf.ProtoMember(5)]
		[global::System.ComponentModel.DefaultValue("")]
		[global::System.Obsolete]
		public string SessionId
		{
			get => __pbn__SessionId ?? "";
			set => __pbn__SessionId = value;
		}
		public bool ShouldSerializeSessionId() => __pbn__SessionId != null;
		public void ResetSessionId() => __pbn__SessionId = null;
		private string __pbn__SessionId;

		[global::ProtoBuf.ProtoMember(6)]
		[global::System.Obsolete]
		public int AddpTimeout
		{
			get => __pbn__AddpTimeout ?? default;
			set => __pbn__AddpTimeout = value;
		}
		public bool ShouldSerializeAddpTimeout() => __pbn__AddpTimeout != null;
		public void ResetAddpTimeout() => __pbn__AddpTimeout = null;
		private int? __pbn__AddpTimeout;

		[global::ProtoBuf.ProtoMember(7)]
		[global::System.ComponentModel.DefaultValue("")]
		[global::System.Obsolete]
		public string ServerVersion
		{
			get => __pbn__ServerVersion ?? "";
			set => __pbn__ServerVersion = value;
		}
		public bool ShouldSerializeServerVersion() => __pbn__ServerVersion != null;
		public void ResetServerVersion() => __pbn__ServerVersion = null;
		private string __pbn__ServerVersion;

		[global::ProtoBuf.ProtoMember(8)]
		[global::System.Obsolete]
		public bool UpdateAvailable
		{
			get => __pbn__UpdateAvailable ?? default;
			set => __pbn__UpdateAvailable = value;
		}
		public bool ShouldSerializeUpdateAvailable() => __pbn__UpdateAvailable != null;
		public void ResetUpdateAvailable() => __pbn__UpdateAvailable = null;
		private bool? __pbn__UpdateAvailable;

		[global::ProtoBuf.ProtoMember(9)]
		[global::System.Obsolete]
		public int LicenseType
		{
			get => __pbn__LicenseType ?? default;
			set => __pbn__LicenseType = value;
		}
		public bool ShouldSerializeLicenseType() => __pbn__LicenseType != null;
		public void ResetLicenseType() => __pbn__LicenseType = null;
		private int? __pbn__LicenseType;

		[global::ProtoBuf.ProtoMember(10)]
		[global::System.ComponentModel.DefaultValue("")]
		[global::System.Obsolete]
		public string LicenseProduct
		{
			get => __pbn__LicenseProduct ?? "";
			set => __pbn__LicenseProduct = value;
		}
		public bool ShouldSerializeLicenseProduct() => __pbn__LicenseProduct != null;
		public void ResetLicenseProduct() => __pbn__LicenseProduct = null;
		private string __pbn__LicenseProduct;

		[global::ProtoBuf.ProtoMember(11)]
		[global::System.ComponentModel.DefaultValue("")]
		[global::System.Obsolete]
		public string PbxVersion
		{
			get => __pbn__PbxVersion ?? "";
			set => __pbn__PbxVersion = value;
		}
		public bool ShouldSerializePbxVersion() => __pbn__PbxVersion != null;
		public void ResetPbxVersion() => __pbn__PbxVersion = null;
		private string __pbn__PbxVersion;

		/// <summary>
		/// DateTime here resolves to the DateTime message class in this namespace rather than
		/// System.DateTime, because types of the enclosing namespace take precedence over the using
		/// System import. The property is a nested message that is null when absent and is not
		/// written when null, so it needs no ShouldSerialize pair.
		/// </summary>
		[global::ProtoBuf.ProtoMember(12)]
		[global::System.Obsolete]
		public DateTime LicenseExpiredAt { get; set; }
	}

	/// <summary>
	/// Has no fields of its own, so an instance encodes to an empty payload unless its extension
	/// store holds unknown fields from an earlier decode.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public class Logout : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
	}

	/// <summary>
	/// Seconds and nanoseconds pair; the Name values give the schema names of fields 1 and 2, while
	/// only the numbers go on the wire. Nothing here checks the range of Nanos or the sign of
	/// Seconds.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public class Timestamp : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		[global::ProtoBuf.ProtoMember(1, Name = @"seconds")]
		public long Seconds
		{
			// Example: after Seconds = 0, ShouldSerializeSeconds is true and a zero is written; on
			// a fresh instance it is false, nothing is written, and the getter still returns 0.
			get => __pbn__Seconds ?? default;
			set => __pbn__Seconds = value;
		}
		public bool ShouldSerializeSeconds() => __pbn__Seconds != null;
		public void ResetSeconds() => __pbn__Seconds = null;
		private long? __pbn__Seconds;

		[global::ProtoBuf.ProtoMember(2, Name = @"nanos")]
		public int Nanos
		{
			// Reads 0 when unset, so a decoded Timestamp with only field 1 has a whole number of
			// seconds.
			get => __pbn__Nanos ?? default;
			set => __pbn__Nanos = value;
		}
		public bool ShouldSerializeNanos() => __pbn__Nanos != null;
		public void ResetNanos() => __pbn__Nanos = null;
		private int? __pbn__Nanos;
	}

	/// <summary>
	/// Calendar date and time split into six int fields with no range checks, so a value such as
	/// Month = 13 is stored and encoded as given. An unset component reads as 0, and passing a zero
	/// Year, Month or Day into a System.DateTime constructor throws ArgumentOutOfRangeException.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public class DateTime : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		[global::ProtoBuf.ProtoMember(1)]
		public int Year
		{
			// Each component falls back to 0 on its own, so a message carrying only Year, Month
			// and Day reads as midnight.
			get => __pbn__Year ?? default;
			set => __pbn__Year = value;
		}
		public bool ShouldSerializeYear() => __pbn__Year != null;
		public void ResetYear() => __pbn__Year = null;
		private int? __pbn__Year;

		[global::ProtoBuf.ProtoMember(2)]
		public int Month
		{
			get => __pbn__Month ?? default;
			set => __pbn__Month = value;
		}
		public bool ShouldSerializeMonth() => __pbn__Month != null;
		public void ResetMonth() => __pbn__Month = null;
		private int? __pbn__Month;

		[global::ProtoBuf.ProtoMember(3)]
		public int Day
		{
			get => __pbn__Day ?? default;
			set => __pbn__Day = value;
		}
		public bool ShouldSerializeDay() => __pbn__Day != null;
		public void ResetDay() => __pbn__Day = null;
		private int? __pbn__Day;

		[global::ProtoBuf.ProtoMember(4)]
		public int Hour
		{
			get => __pbn__Hour ?? default;
			set => __pbn__Hour = value;
		}
		public bool ShouldSerializeHour() => __pbn__Hour != null;
		public void ResetHour() => __pbn__Hour = null;
		private int? __pbn__Hour;

		[global::ProtoBuf.ProtoMember(5)]
		public int Minute
		{
			get => __pbn__Minute ?? default;
			set => __pbn__Minute = value;
		}
		public bool ShouldSerializeMinute() => __pbn__Minute != null;
		public void ResetMinute() => __pbn__Minute = null;
		private int? __pbn__Minute;

		[global::ProtoBuf.ProtoMember(6)]
		public int Second
		{
			get => __pbn__Second ?? default;
			set => __pbn__Second = value;
		}
		public bool ShouldSerializeSecond() => __pbn__Second != null;
		public void ResetSecond() => __pbn__Second = null;
		private int? __pbn__Second;
	}

	/// <summary>
	/// Target of a forwarding rule: a destination kind from ForwardDestinationType paired with a
	/// number string.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public class ForwardDestination : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		[global::ProtoBuf.ProtoMember(1)]
		[global::System.ComponentModel.DefaultValue(ForwardDestinationType.FDDisconnect)]
		public ForwardDestinationType FwdType
		{
			// When field 1 is absent the getter reports FDDisconnect, which matches the
			// DefaultValue attribute, so a destination decoded without a type reads as that
			// member.
			get => __pbn__FwdType ?? ForwardDestinationType.FDDisconnect;
			set => __pbn__FwdType = value;
		}
		public bool ShouldSerializeFwdType() => __pbn__FwdType != null;
		public void ResetFwdType() => __pbn__FwdType = null;
		private ForwardDestinationType? __pbn__FwdType;

		[global::ProtoBuf.ProtoMember(2)]
		[global::System.ComponentModel.DefaultValue("")]
		public string Number
		{
			// Empty when absent; nothing here checks that the string holds digits or matches
			// FwdType.
			get => __pbn__Number ?? "";
			set => __pbn__Number = value;
		}
		public bool ShouldSerializeNumber() => __pbn__Number != null;
		public void ResetNumber() => __pbn__Number = null;
		private string __pbn__Number;
	}

	/// <summary>
	/// Forwarding settings grouped by condition: a no-answer timeout and three conditions, no
	/// answer, busy and not registered, each with an all-calls flag and separate external and
	/// internal destinations.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public class AvailableFPType : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		[global::ProtoBuf.ProtoMember(1)]
		public int NoAnswerTimeout
		{
			// Falls back to 0 when unset; this class gives no unit, and
			// ShouldSerializeNoAnswerTimeout separates an explicit 0 from an absent field.
			get => __pbn__NoAnswerTimeout ?? default;
			set => __pbn__NoAnswerTimeout = value;
		}
		public bool ShouldSerializeNoAnswerTimeout() => __pbn__NoAnswerTimeout != null;
		public void ResetNoAnswerTimeout() => __pbn__NoAnswerTimeout = null;
		private int? __pbn__NoAnswerTimeout;

		[global::ProtoBuf.ProtoMember(2)]
		public bool RingMyMobile
		{
			get => __pbn__RingMyMobile ?? default;
			set => __pbn__RingMyMobile = value;
		}
		public bool ShouldSerializeRingMyMobile() => __pbn__RingMyMobile != null;
		public void ResetRingMyMobile() => __pbn__RingMyMobile = null;
		private bool? __pbn__RingMyMobile;

		[global::ProtoBuf.ProtoMember(3)]
		public bool UsePhoneBusyStatus
		{
			get => __pbn__UsePhoneBusyStatus ?? default;
			set => __pbn__UsePhoneBusyStatus = value;
		}
		public bool ShouldSerializeUsePhoneBusyStatus() => __pbn__UsePhoneBusyStatus != null;
		public void ResetUsePhoneBusyStatus() => __pbn__UsePhoneBusyStatus = null;
		private bool? __pbn__UsePhoneBusyStatus;

		[global::ProtoBuf.ProtoMember(4)]
		public bool NoAnswerAllCalls
		{
			get => __pbn__NoAnswerAllCalls ?? default;
			set => __pbn__NoAnswerAllCalls = value;
		}
		public bool ShouldSerializeNoAnswerAllCalls() => __pbn__NoAnswerAllCalls != null;
		public void ResetNoAnswerAllCalls() => __pbn__NoAnswerAllCalls = null;
		private bool? __pbn__NoAnswerAllCalls;

		/// <summary>
		/// Sub-message properties have no presence helpers: null means absent and is not written,
		/// and decoding leaves them null when the field is missing, so callers must null-check them
		/// before reading FwdType or Number.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5)]
		public ForwardDestination NoAnswerExternal { get; set; }

		[global::ProtoBuf.ProtoMember(6)]
		public ForwardDestination NoAnswerInternal { get; set; }

		[global::ProtoBuf.ProtoMember(7)]
		public bool BusyAllCalls
		{
			// Like the other all-calls flags, it reads false when absent, the same as an explicit
			// false.
			get => __pbn__BusyAllCalls ?? default;
			set => __pbn__BusyAllCalls = value;
		}
		public bool ShouldSerializeBusyAllCalls() => __pbn__BusyAllCalls != null;
		public void ResetBusyAllCalls() => __pbn__BusyAllCalls = null;
		private bool? __pbn__BusyAllCalls;

		[global::ProtoBuf.ProtoMember(8)]
		public ForwardDestination BusyExternal { get; set; }

		[global::ProtoBuf.ProtoMember(9)]
		public ForwardDestination BusyInternal { get; set; }

		[global::ProtoBuf.ProtoMember(10)]
		public bool NotRegisteredAllCalls
		{
			get => __pbn__NotRegisteredAllCalls ?? default;
			set => __pbn__NotRegisteredAllCalls = value;
		}
		public bool ShouldSerializeNotRegisteredAllCalls() => __pbn__NotRegisteredAllCalls != null;
		public void ResetNotRegisteredAllCalls() => __pbn__NotRegisteredAllCalls = null;
		private bool? __pbn__NotRegisteredAllCalls;

		[global::ProtoBuf.ProtoMember(11)]
		public ForwardDestination NotRegisteredExternal { get; set; }

		[global::ProtoBuf.ProtoMember(12)]
		public ForwardDestination NotRegisteredInternal { get; set; }
	}

	/// <summary>
	/// Away-status settings: two all-hours flags, one for internal and one for external calls, plus
	/// a ForwardDestination for each; either destination is null when not sent.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public class AwayFPType : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		[global::ProtoBuf.ProtoMember(1)]
		public bool AllHoursInternal
		{
			get => __pbn__AllHoursInternal ?? default;
			set => __pbn__AllHoursInternal = value;
		}
		public bool ShouldSerializeAllHoursInternal() => __pbn__AllHoursInternal != null;
		public void ResetAllHoursInternal() => __pbn__AllHoursInternal = null;
		private bool? __pbn__AllHoursInternal;

		[global::ProtoBuf.ProtoMember(2)]
		public bool AllHoursExternal
		{
			get => __pbn__AllHoursExternal ?? default;
			set => __pbn__AllHoursExternal = value;
		}
		public bool ShouldSerializeAllHoursExternal() => __pbn__AllHoursExternal != null;
		public void ResetAllHoursExternal() => __pbn__AllHoursExternal = null;
		private bool? __pbn__AllHoursExternal;

		/// <summary>
		/// Null when field 3 is absent, independent of AllHoursInternal; this class does not tie
		/// the flag to the rule.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3)]
		public ForwardDestination InternalRule { get; set; }

		[global::ProtoBuf.ProtoMember(4)]
		public ForwardDestination ExternalRule { get; set; }
	}

	/// <summary>
	/// One rule made of an extra party string, an OfficeHoursRule window, a destination and flags;
	/// the string fields read as empty and the bools as false when absent.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public class BossSecretaryRule : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		[global::ProtoBuf.ProtoMember(1)]
		[global::System.ComponentModel.DefaultValue("")]
		public string AdditionalSecretary
		{
			get => __pbn__AdditionalSecretary ?? "";
			set => __pbn__AdditionalSecretary = value;
		}
		public bool ShouldSerializeAdditionalSecretary() => __pbn__AdditionalSecretary != null;
		public void ResetAdditionalSecretary() => __pbn__AdditionalSecretary = null;
		private string __pbn__AdditionalSecretary;

		[global::ProtoBuf.ProtoMember(2)]
		public OfficeHoursRule Hours { get; set; }

		[global::ProtoBuf.ProtoMember(3)]
		public ForwardDestination Destination { get; set; }

		[global::ProtoBuf.ProtoMember(4)]
		public bool Enabled
		{
			get => __pbn__Enabled ?? default;
			set => __pbn__Enabled = value;
		}
		public bool ShouldSerializeEnabled() => __pbn__Enabled != null;
		public void ResetEnabled() => __pbn__Enabled = null;
		private bool? __pbn__Enabled;

		[global::ProtoBuf.ProtoMember(5)]
		[global::System.ComponentModel.DefaultValue("")]
		public string AllowedDirectCalls
		{
			get => __pbn__AllowedDirectCalls ?? "";
			set => __pbn__AllowedDirectCalls = value;
		}
		public bool ShouldSerializeAllowedDirectCalls() => __pbn__AllowedDirectCalls != null;
		public void ResetAllowedDirectCalls() => __pbn__AllowedDirectCalls = null;
		private string __pbn__AllowedDirectCalls;

		[global::ProtoBuf.ProtoMember(6)]
		[global::System.ComponentModel.DefaultValue(RuleCallType.RCTAllCalls)]
		public RuleCallType CallType
		{
			// Reads RCTAllCalls when field 6 is absent, matching the DefaultValue attribute;
			// ShouldSerializeCallType shows whether it was set explicitly.
			get => __pbn__CallType ?? RuleCallType.RCTAllCalls;
			set => __pbn__CallType = value;
		}
		public bool ShouldSerializeCallType() => __pbn__CallType != null;
		public void ResetCallType() => __pbn__CallType = null;
		private RuleCallType? __pbn__CallType;

		[global::ProtoBuf.ProtoMember(7)]
		public bool Allowed
		{
			// Separate field from Enabled; both fall back to false on their own, so an absent
			// Allowed reads false even when Enabled is true.
			get => __pbn__Allowed ?? default;
			set => __pbn__Allowed = value;
		}
		public bool ShouldSerializeAllowed() => __pbn__Allowed != null;
		public void ResetAllowed() => __pbn__Allowed = null;
		private bool? __pbn__Allowed;
	}

	/// <summary>
	/// Because the list sits in its own message, a null ForwardingProfile.Exceptions and an
	/// instance with an empty list encode differently: the second still writes field 9 as a
	/// zero-length sub-message.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public class ExceptionFPType : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		/// <summary>
		/// Get-only and created with the instance, so it is never null. protobuf-net appends each
		/// decoded field-1 element here, so decoding into an instance that already holds items adds
		/// to them. An empty list writes nothing, and duplicates are kept in order.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1)]
		public List<ExceptionRule> Exceptions { get; } = new List<ExceptionRule>();
	}

	/// <summary>
	/// One exception entry: a caller string, an optional OfficeHoursRule window and a destination;
	/// both sub-messages are null when not sent.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public class ExceptionRule : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		[global::ProtoBuf.ProtoMember(1)]
		[global::System.ComponentModel.DefaultValue("")]
		public string CallerId
		{
			// Empty when absent; nothing here normalises or checks the caller string.
			get => __pbn__CallerId ?? "";
			set => __pbn__CallerId = value;
		}
		public bool ShouldSerializeCallerId() => __pbn__CallerId != null;
		public void ResetCallerId() => __pbn__CallerId = null;
		private string __pbn__CallerId;

		[global::ProtoBuf.ProtoMember(2)]
		public OfficeHoursRule Hours { get; set; }

		[global::ProtoBuf.ProtoMember(3)]
		public ForwardDestination Destination { get; set; }
	}

	/// <summary>
	/// Top-level forwarding profile. It combines an action, an id, three strings and four optional
	/// blocks (Available, Away, DefaultHours, Exceptions), each of which is null when not sent.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public class ForwardingProfile : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		[global::ProtoBuf.ProtoMember(1)]
		[global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
		public ActionType Action
		{
			// Reads NoUpdates when field 1 is absent, so a profile decoded without an action looks
			// the same as one that explicitly carries NoUpdates unless ShouldSerializeAction is
			// checked.
			get => __pbn__Action ?? ActionType.NoUpdates;
			set => __pbn__Action = value;
		}
		public bool ShouldSerializeAction() => __pbn__Action != null;
		public void ResetAction() => __pbn__Action = null;
		private ActionType? __pbn__Action;

		[global::ProtoBuf.ProtoMember(2)]
		public int Id
		{
			// Reads 0 when unset. Example: Id = 0 makes ShouldSerializeId true and writes a zero,
			// while a fresh profile writes no field 2.
			get => __pbn__Id ?? default;
			set => __pbn__Id = value;
		}
		public bool ShouldSerializeId() => __pbn__Id != null;
		public void ResetId() => __pbn__Id = null;
		private int? __pbn__Id;

		[global::ProtoBuf.ProtoMember(3)]
		[global::System.ComponentModel.DefaultValue("")]
		public string Name
		{
			get => __pbn__Name ?? "";
			set => __pbn__Name = value;
		}
		public bool ShouldSerializeName() => __pbn__Name != null;
		public void ResetName() => __pbn__Name = null;
		private string __pbn__Name;

		[global::ProtoBuf.ProtoMember(4)]
		[global::System.ComponentModel.DefaultValue("")]
		public string CustomMessage
		{
			get => __pbn__CustomMessage ?? "";
			set => __pbn__CustomMessage = value;
		}
		public bool ShouldSerializeCustomMessage() => __pbn__CustomMessage != null;
		public void ResetCustomMessage() => __pbn__CustomMessage = null;
		private string __pbn__CustomMessage;

		[global::ProtoBuf.ProtoMember(5)]
		[global::System.ComponentModel.DefaultValue("")]
		public string CustomName
		{
			get => __pbn__CustomName ?? "";
			set => __pbn__CustomName = value;
		}
		public bool ShouldSerializeCustomName() => __pbn__CustomName != null;
		public void ResetCustomName() => __pbn__CustomName = null;
		private string __pbn__CustomName;

		/// <summary>
		/// Null unless field 6 was sent or assigned; when null it is not written, so a profile can
		/// carry only the blocks being sent.
		/// </summary>
		[global::ProtoBuf.ProtoMember(6)]
		public AvailableFPType Available { get; set; }

		[global::ProtoBuf.ProtoMember(7)]
		public AwayFPType Away { get; set; }

		[global::ProtoBuf.ProtoMember(8)]
		public OfficeHoursFPType DefaultHours { get; set; }

		[global::ProtoBuf.ProtoMember(9)]
		public ExceptionFPType Exceptions { get; set; }

		[global::ProtoBuf.ProtoMember(10)]
		public bool BlockPush
		{
			// Reads false when field 10 is absent, the same as an explicit false; only
			// ShouldSerializeBlockPush distinguishes the two.
			get => __pbn__BlockPush ?? default;
			set => __pbn__BlockPush = value;
		}
		public bool ShouldSerializeBlockPush() => __pbn__BlockPush != null;
		public void ResetBlockPush() => __pbn__BlockPush = null;
		private bool? __pbn__BlockPush;
	}
}
