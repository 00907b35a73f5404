#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace MyPhone.Notifications
{

    [global::ProtoBuf.ProtoContract()]
    public partial class Login : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Backing fields for the optional string members; null means "not set", which is distinct
        /// from an empty string that was set on purpose and will still be written.
        /// </summary>
        private string __pbn__Password;
        private string __pbn__ClientVersion;
        private string __pbn__ClientInfo;
        private string __pbn__ProtocolVersion;
        /// <summary>
        /// IsRequired makes protobuf-net write this member on every serialization, even when it
        /// holds a default, unlike the optional members below, which are gated by their
        /// ShouldSerialize methods.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        [global::System.ObsoleteAttribute]
        public string User { get; set; }

        /// <summary>
        /// Optional string member: callers always read a non-null value, but whether it goes on the
        /// wire depends only on whether the backing field was ever assigned a non-null value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.ObsoleteAttribute]
        public string Password
        {
            // Falls back to "" so readers never see null; for example, a Login that was never
            // given a password reads Password as "" while ShouldSerializePassword still returns
            // false.
            get => __pbn__Password ?? "";
            // Assigning null here is the same as calling ResetPassword: the getter goes back to ""
            // and the member is dropped from the output.
            set => __pbn__Password = value;
        }
        /// <summary>
        /// protobuf-net calls this by naming convention; returning false skips tag 2 entirely, so
        /// an assigned "" is written as an empty string but an unassigned one is omitted.
        /// </summary>
        public bool ShouldSerializePassword()  => __pbn__Password != null;
        /// <summary>
        /// Clears the field back to "not set"; after this the getter returns "" and serialization
        /// omits the member.
        /// </summary>
        public void ResetPassword() => __pbn__Password = null;

        [global::ProtoBuf.ProtoMember(3)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.ObsoleteAttribute]
        public string ClientVersion
        {
            get => __pbn__ClientVersion ?? "";
            set => __pbn__ClientVersion = value;
        }
        public bool ShouldSerializeClientVersion()  => __pbn__ClientVersion != null;
        public void ResetClientVersion() => __pbn__ClientVersion = null;

        [global::ProtoBuf.ProtoMember(4)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.ObsoleteAttribute]
        public string ClientInfo
        {
            get => __pbn__ClientInfo ?? "";
            set => __pbn__ClientInfo = value;
        }
        public bool ShouldSerializeClientInfo()  => __pbn__ClientInfo != null;
        public void ResetClientInfo() => __pbn__ClientInfo = null;

        [global::ProtoBuf.ProtoMember(5)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.ObsoleteAttribute]
        public string ProtocolVersion
        {
            get => __pbn__ProtocolVersion ?? "";
            set => __pbn__ProtocolVersion = value;
        }
        public bool ShouldSerializeProtocolVersion()  => __pbn__ProtocolVersion != null;
        public void ResetProtocolVersion() => __pbn__ProtocolVersion = null;
        /// <summary>
        /// Holds fields read from the wire whose tag numbers this class does not declare, so they
        /// can be carried through a read-then-write cycle instead of being silently lost.
        /// </summary>
        private global::ProtoBuf.IExtension __pbn__extensionData;
        /// <summary>
        /// Delegates to protobuf-net, which allocates the extension store in the field above only
        /// when createIfMissing is true; with false it can return null when no unknown fields were
        /// seen.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class LoginInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Nullable value-type backing fields let each optional int or bool tell "absent" apart
        /// from 0 or false, which the public getters alone cannot show.
        /// </summary>
        private int? __pbn__ExtensionId;
        private bool? __pbn__IsAuthenticated;
        private string __pbn__ValidationMessage;
        private string __pbn__Nonce;
        private string __pbn__SessionId;
        private int? __pbn__AddpTimeout;
        private string __pbn__ServerVersion;
        private bool? __pbn__UpdateAvailable;
        private int? __pbn__LicenseType;
        private string __pbn__LicenseProduct;
        private string __pbn__PbxVersion;
        /// <summary>
        /// Once assigned, even to 0, this member is written, because ShouldSerializeExtensionId
        /// checks only for a non-null backing field, not for a non-zero value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ObsoleteAttribute]
        public int ExtensionId
        {
            // Absent reads as 0, so a caller that must know whether the server actually sent the
            // id has to check ShouldSerializeExtensionId rather than the value.
            get => __pbn__ExtensionId ?? default;
            set => __pbn__ExtensionId = value;
        }
        public bool ShouldSerializeExtensionId() => __pbn__ExtensionId != null;
        public void ResetExtensionId() => __pbn__ExtensionId = null;

        /// <summary>
        /// When the tag is missing this reads false, which looks the same as an explicit false;
        /// ShouldSerializeIsAuthenticated is the only way to tell the two apart.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ObsoleteAttribute]
        public bool IsAuthenticated
        {
            get => __pbn__IsAuthenticated ?? default;
            set => __pbn__IsAuthenticated = value;
        }
        public bool ShouldSerializeIsAuthenticated() => __pbn__IsAuthenticated != null;
        public void ResetIsAuthenticated() => __pbn__IsAuthenticated = null;

        /// <summary>
        /// Optional string following the same pattern as Login.Password: reads "" when unset, and
        /// is written only after a non-null assignment.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.ObsoleteAttribute]
        public string ValidationMessage
        {
            get => __pbn__ValidationMessage ?? "";
            set => __pbn__ValidationMessage = value;
        }
        public bool ShouldSerializeValidationMessage() => __pbn__ValidationMessage != null;
        public void ResetValidationMessage() => __pbn__ValidationMessage = null;

        [global::ProtoBuf.ProtoMember(4)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.ObsoleteAttribute]
        public string Nonce
        {
            get => __pbn__Nonce ?? "";
            set => __pbn__Nonce = value;
        }
        public bool ShouldSerializeNonce() => __pbn__Nonce != null;
        public void ResetNonce() => __pbn__Nonce = null;

        [global::ProtoBuf.ProtoMember(5)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.ObsoleteAttribute]
        public string SessionId
        {
            get => __pbn__SessionId ?? "";
            set => __pbn__SessionId = value;
        }
        public bool ShouldSerializeSessionId() => __pbn__SessionId != null;
        public void ResetSessionId() => __pbn__SessionId = null;

        /// <summary>
        /// Absent reads as 0, exactly like an explicit 0; ShouldSerializeAddpTimeout separates the
        /// two cases.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6)]
        [global::System.ObsoleteAttribute]
        public int AddpTimeout
        {
            get => __pbn__AddpTimeout ?? default;
            set => __pbn__AddpTimeout = value;
        }
        public bool ShouldSerializeAddpTimeout() => __pbn__AddpTimeout != null;
        public void ResetAddpTimeout() => __pbn__AddpTimeout = null;

        [global::ProtoBuf.ProtoMember(7)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.ObsoleteAttribute]
        public string ServerVersion
        {
            get => __pbn__ServerVersion ?? "";
            set => __pbn__ServerVersion = value;
        }
        public bool ShouldSerializeServerVersion() => __pbn__ServerVersion != null;
        public void ResetServerVersion() => __pbn__ServerVersion = null;

        /// <summary>
        /// Absent reads as false; only ShouldSerializeUpdateAvailable shows whether the flag was
        /// actually present in the message.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8)]
        [global::System.ObsoleteAttribute]
        public bool UpdateAvailable
        {
            get => __pbn__UpdateAvailable ?? default;
            set => __pbn__UpdateAvailable = value;
        }
        public bool ShouldSerializeUpdateAvailable() => __pbn__UpdateAvailable != null;
        public void ResetUpdateAvailable() => __pbn__UpdateAvailable = null;

        /// <summary>
        /// Absent reads as 0, the same as an explicit 0; ShouldSerializeLicenseType tells the cases
        /// apart.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9)]
        [global::System.ObsoleteAttribute]
        public int LicenseType
        {
            get => __pbn__LicenseType ?? default;
            set => __pbn__LicenseType = value;
        }
        public bool ShouldSerializeLicenseType() => __pbn__LicenseType != null;
        public void ResetLicenseType() => __pbn__LicenseType = null;

        [global::ProtoBuf.ProtoMember(10)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.ObsoleteAttribute]
        public string LicenseProduct
        {
            get => __pbn__LicenseProduct ?? "";
            set => __pbn__LicenseProduct = value;
        }
        public bool ShouldSerializeLicenseProduct() => __pbn__LicenseProduct != null;
        public void ResetLicenseProduct() => __pbn__LicenseProduct = null;

        [global::ProtoBuf.ProtoMember(11)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.ObsoleteAttribute]
        public string PbxVersion
        {
            get => __pbn__PbxVersion ?? "";
            set => __pbn__PbxVersion = value;
        }
        public bool ShouldSerializePbxVersion() => __pbn__PbxVersion != null;
        public void ResetPbxVersion() => __pbn__PbxVersion = null;

        /// <summary>
        /// Refers to the DateTime contract declared in this namespace, not System.DateTime; as a
        /// plain reference property it stays null when absent, and null is simply not written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(12)]
        [global::System.ObsoleteAttribute]
        public global::MyPhone.Notifications.DateTime LicenseExpiredAt { get; set; }

        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class Logout : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// A message with no declared members; it serializes to an empty payload unless extension
        /// data was captured from an earlier read.
        /// </summary>
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class Timestamp : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Both Timestamp members are required, so a zero Seconds or Nanos is still written rather
        /// than being dropped as a default; the explicit Name values set the schema field names
        /// used by protobuf-net.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"seconds", IsRequired = true)]
        public long Seconds { get; set; }

        /// <summary>
        /// Plain auto-property with no nullable backing field, so there is no "unset" state: a new
        /// Timestamp reads 0 here and writes 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"nanos", IsRequired = true)]
        public int Nanos { get; set; }

        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class DateTime : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Each calendar part is tracked separately, so a value can carry only some parts; for
        /// example setting just Hour = 9 and Minute = 30 writes tags 4 and 5 only, and Year, Month,
        /// Day and Second read back as 0.
        /// </summary>
        private int? __pbn__Year;
        private int? __pbn__Month;
        private int? __pbn__Day;
        private int? __pbn__Hour;
        private int? __pbn__Minute;
        private int? __pbn__Second;
        /// <summary>
        /// A Year that was never set reads 0, so code turning this into a real date must check
        /// ShouldSerializeYear or handle 0 itself.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public int Year
        {
            get => __pbn__Year ?? default;
            set => __pbn__Year = value;
        }
        public bool ShouldSerializeYear() => __pbn__Year != null;
        public void ResetYear() => __pbn__Year = null;

        [global::ProtoBuf.ProtoMember(2)]
        public int Month
        {
            get => __pbn__Month ?? default;
            set => __pbn__Month = value;
        }
        public bool ShouldSerializeMonth() => __pbn__Month != null;
        public void ResetMonth() => __pbn__Month = null;

        [global::ProtoBuf.ProtoMember(3)]
        public int Day
        {
            get => __pbn__Day ?? default;
            set => __pbn__Day = value;
        }
        public bool ShouldSerializeDay() => __pbn__Day != null;
        public void ResetDay() => __pbn__Day = null;

        [global::ProtoBuf.ProtoMember(4)]
        public int Hour
        {
            get => __pbn__Hour ?? default;
            set => __pbn__Hour = value;
        }
        public bool ShouldSerializeHour() => __pbn__Hour != null;
        public void ResetHour() => __pbn__Hour = null;

        [global::ProtoBuf.ProtoMember(5)]
        public int Minute
        {
            get => __pbn__Minute ?? default;
            set => __pbn__Minute = value;
        }
        public bool ShouldSerializeMinute() => __pbn__Minute != null;
        public void ResetMinute() => __pbn__Minute = null;

        [global::ProtoBuf.ProtoMember(6)]
        public int Second
        {
            get => __pbn__Second ?? default;
            set => __pbn__Second = value;
        }
        public bool ShouldSerializeSecond() => __pbn__Second != null;
        public void ResetSecond() => __pbn__Second = null;
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class ForwardDestination : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Optional target number; reads "" when unset and is written only after a non-null
        /// assignment.
        /// </summary>
        private string __pbn__Number;
        /// <summary>
        /// Required, so the destination type is written on every serialization, including when it
        /// holds the enum's zero value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public global::MyPhone.Notifications.ForwardDestinationType FwdType { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Number
        {
            get => __pbn__Number ?? "";
            set => __pbn__Number = value;
        }
        public bool ShouldSerializeNumber() => __pbn__Number != null;
        public void ResetNumber() => __pbn__Number = null;
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class AvailableFPType : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Backing fields for the optional settings of the Available section; each absent entry
        /// reads as 0 or false through its getter.
        /// </summary>
        private int? __pbn__NoAnswerTimeout;
        private bool? __pbn__RingMyMobile;
        private bool? __pbn__UsePhoneBusyStatus;
        private bool? __pbn__NoAnswerAllCalls;
        private bool? __pbn__BusyAllCalls;
        private bool? __pbn__NotRegisteredAllCalls;
        /// <summary>
        /// Absent reads as 0; ShouldSerializeNoAnswerTimeout distinguishes a timeout set to 0 from
        /// one never sent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public int NoAnswerTimeout
        {
            get => __pbn__NoAnswerTimeout ?? default;
            set => __pbn__NoAnswerTimeout = value;
        }
        public bool ShouldSerializeNoAnswerTimeout() => __pbn__NoAnswerTimeout != null;
        public void ResetNoAnswerTimeout() => __pbn__NoAnswerTimeout = null;

        [global::ProtoBuf.ProtoMember(2)]
        public bool RingMyMobile
        {
            get => __pbn__RingMyMobile ?? default;
            set => __pbn__RingMyMobile = value;
        }
        public bool ShouldSerializeRingMyMobile() => __pbn__RingMyMobile != null;
        public void ResetRingMyMobile() => __pbn__RingMyMobile = null;

        [global::ProtoBuf.ProtoMember(3)]
        public bool UsePhoneBusyStatus
        {
            get => __pbn__UsePhoneBusyStatus ?? default;
            set => __pbn__UsePhoneBusyStatus = value;
        }
        public bool ShouldSerializeUsePhoneBusyStatus() => __pbn__UsePhoneBusyStatus != null;
        public void ResetUsePhoneBusyStatus() => __pbn__UsePhoneBusyStatus = null;

        [global::ProtoBuf.ProtoMember(4)]
        public bool NoAnswerAllCalls
        {
            get => __pbn__NoAnswerAllCalls ?? default;
            set => __pbn__NoAnswerAllCalls = value;
        }
        public bool ShouldSerializeNoAnswerAllCalls() => __pbn__NoAnswerAllCalls != null;
        public void ResetNoAnswerAllCalls() => __pbn__NoAnswerAllCalls = null;

        /// <summary>
        /// The internal and external destinations for each condition are separate nullable
        /// sub-messages; one left null is not written, so readers must handle null before using
        /// FwdType or Number.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5)]
        public global::MyPhone.Notifications.ForwardDestination NoAnswerExternal { get; set; }

        [global::ProtoBuf.ProtoMember(6)]
        public global::MyPhone.Notifications.ForwardDestination NoAnswerInternal { get; set; }

        /// <summary>
        /// Absent reads as false; ShouldSerializeBusyAllCalls shows whether the flag was present on
        /// the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7)]
        public bool BusyAllCalls
        {
            get => __pbn__BusyAllCalls ?? default;
            set => __pbn__BusyAllCalls = value;
        }
        public bool ShouldSerializeBusyAllCalls() => __pbn__BusyAllCalls != null;
        public void ResetBusyAllCalls() => __pbn__BusyAllCalls = null;

        [global::ProtoBuf.ProtoMember(8)]
        public global::MyPhone.Notifications.ForwardDestination BusyExternal { get; set; }

        [global::ProtoBuf.ProtoMember(9)]
        public global::MyPhone.Notifications.ForwardDestination BusyInternal { get; set; }

        /// <summary>
        /// Absent reads as false; ShouldSerializeNotRegisteredAllCalls shows whether the flag was
        /// present on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10)]
        public bool NotRegisteredAllCalls
        {
            get => __pbn__NotRegisteredAllCalls ?? default;
            set => __pbn__NotRegisteredAllCalls = value;
        }
        public bool ShouldSerializeNotRegisteredAllCalls() => __pbn__NotRegisteredAllCalls != null;
        public void ResetNotRegisteredAllCalls() => __pbn__NotRegisteredAllCalls = null;

        [global::ProtoBuf.ProtoMember(11)]
        public global::MyPhone.Notifications.ForwardDestination NotRegisteredExternal { get; set; }

        [global::ProtoBuf.ProtoMember(12)]
        public global::MyPhone.Notifications.ForwardDestination NotRegisteredInternal { get; set; }
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class AwayFPType : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Optional flags for the Away section; each reads false when absent and is written only
        /// after it has been assigned.
        /// </summary>
        private bool? __pbn__AllHoursInternal;
        private bool? __pbn__AllHoursExternal;
        [global::ProtoBuf.ProtoMember(1)]
        public bool AllHoursInternal
        {
            get => __pbn__AllHoursInternal ?? default;
            set => __pbn__AllHoursInternal = value;
        }
        public bool ShouldSerializeAllHoursInternal() => __pbn__AllHoursInternal != null;
        public void ResetAllHoursInternal() => __pbn__AllHoursInternal = null;

        [global::ProtoBuf.ProtoMember(2)]
        public bool AllHoursExternal
        {
            get => __pbn__AllHoursExternal ?? default;
            set => __pbn__AllHoursExternal = value;
        }
        public bool ShouldSerializeAllHoursExternal() => __pbn__AllHoursExternal != null;
        public void ResetAllHoursExternal() => __pbn__AllHoursExternal = null;

        /// <summary>
        /// Nullable destination sub-messages; a null rule is omitted from the output and must be
        /// checked for null before use.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3)]
        public global::MyPhone.Notifications.ForwardDestination InternalRule { get; set; }

        [global::ProtoBuf.ProtoMember(4)]
        public global::MyPhone.Notifications.ForwardDestination ExternalRule { get; set; }
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class ExceptionFPType : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Get-only and created up front, so it is never null; deserialization adds entries into
        /// this instance, and an empty list writes no tag 1 at all.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public global::System.Collections.Generic.List<global::MyPhone.Notifications.ExceptionRule> Exceptions { get; } = new global::System.Collections.Generic.List<global::MyPhone.Notifications.ExceptionRule>();

        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class ExceptionRule : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Optional caller identifier; reads "" when unset, is written only after a non-null
        /// assignment, and can be cleared with ResetCallerId.
        /// </summary>
        private string __pbn__CallerId;
        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue("")]
        public string CallerId
        {
            get => __pbn__CallerId ?? "";
            set => __pbn__CallerId = value;
        }
        public bool ShouldSerializeCallerId() => __pbn__CallerId != null;
        public void ResetCallerId() => __pbn__CallerId = null;

        /// <summary>
        /// Each exception rule pairs a caller id with an optional hours rule and an optional
        /// destination; both sub-messages may be null when absent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2)]
        public global::MyPhone.Notifications.OfficeHoursRule Hours { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        public global::MyPhone.Notifications.ForwardDestination Destination { get; set; }
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class ForwardingProfile : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Backing fields for the optional text members and the BlockPush flag; null means not
        /// sent, while Action and Id below are always written.
        /// </summary>
        private string __pbn__Name;
        private string __pbn__CustomMessage;
        private string __pbn__CustomName;
        private bool? __pbn__BlockPush;
        /// <summary>
        /// Required, as are Action on ForwardingProfiles and on RequestUpdateFavorites, so each of
        /// these messages always carries its action on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public global::MyPhone.Notifications.ActionType Action { get; set; }

        /// <summary>
        /// Required int: a profile with Id 0 still writes tag 2 rather than omitting it as a
        /// default.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public int Id { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name
        {
            get => __pbn__Name ?? "";
            set => __pbn__Name = value;
        }
        public bool ShouldSerializeName() => __pbn__Name != null;
        public void ResetName() => __pbn__Name = null;

        [global::ProtoBuf.ProtoMember(4)]
        [global::System.ComponentModel.DefaultValue("")]
        public string CustomMessage
        {
            get => __pbn__CustomMessage ?? "";
            set => __pbn__CustomMessage = value;
        }
        public bool ShouldSerializeCustomMessage() => __pbn__CustomMessage != null;
        public void ResetCustomMessage() => __pbn__CustomMessage = null;

        [global::ProtoBuf.ProtoMember(5)]
        [global::System.ComponentModel.DefaultValue("")]
        public string CustomName
        {
            get => __pbn__CustomName ?? "";
            set => __pbn__CustomName = value;
        }
        public bool ShouldSerializeCustomName() => __pbn__CustomName != null;
        public void ResetCustomName() => __pbn__CustomName = null;

        /// <summary>
        /// The four section sub-messages are independent and nullable; a profile can carry any
        /// subset, and a section left null is not serialized.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6)]
        public global::MyPhone.Notifications.AvailableFPType Available { get; set; }

        [global::ProtoBuf.ProtoMember(7)]
        public global::MyPhone.Notifications.AwayFPType Away { get; set; }

        [global::ProtoBuf.ProtoMember(8)]
        public global::MyPhone.Notifications.OfficeHoursFPType DefaultHours { get; set; }

        [global::ProtoBuf.ProtoMember(9)]
        public global::MyPhone.Notifications.ExceptionFPType Exceptions { get; set; }

        /// <summary>
        /// Absent reads as false; ShouldSerializeBlockPush separates an explicit false from a flag
        /// that was never sent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10)]
        public bool BlockPush
        {
            get => __pbn__BlockPush ?? default;
            set => __pbn__BlockPush = value;
        }
        public bool ShouldSerializeBlockPush() => __pbn__BlockPush != null;
        public void ResetBlockPush() => __pbn__BlockPush = null;
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class ForwardingProfiles : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Collection-level action sent alongside the items; being required, it is written even
        /// when Items is empty.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public global::MyPhone.Notifications.ActionType Action { get; set; }

        /// <summary>
        /// Never null; an empty list produces a message holding only the Action tag, and reading a
        /// message appends profiles to this same instance.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2)]
        public global::System.Collections.Generic.List<global::MyPhone.Notifications.ForwardingProfile> Items { get; } = new global::System.Collections.Generic.List<global::MyPhone.Notifications.ForwardingProfile>();

        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class OfficeHoursFPType : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Two independent, nullable hours rules; either one may be absent from a given message and
        /// must be null-checked.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public global::MyPhone.Notifications.OfficeHoursRule ExtSpecHours { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public global::MyPhone.Notifications.OfficeHoursRule AwayHours { get; set; }

        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class OfficeHoursRule : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Nullable enum backing field so an unset rule type can be told apart from an explicit
        /// AllHours.
        /// </summary>
        private global::MyPhone.Notifications.HoursType? __pbn__RuleHoursType;
        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue(HoursType.AllHours)]
        public global::MyPhone.Notifications.HoursType RuleHoursType
        {
            // Falls back to HoursType.AllHours, not the enum's zero value, so an absent tag reads
            // as AllHours; the DefaultValue attribute names the same value.
            get => __pbn__RuleHoursType ?? HoursType.AllHours;
            set => __pbn__RuleHoursType = value;
        }
        public bool ShouldSerializeRuleHoursType() => __pbn__RuleHoursType != null;
        public void ResetRuleHoursType() => __pbn__RuleHoursType = null;

        /// <summary>
        /// Get-only, never null; each TimeRange entry covers one day, and an empty list writes
        /// nothing for tag 2.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2)]
        public global::System.Collections.Generic.List<global::MyPhone.Notifications.TimeRange> Days { get; } = new global::System.Collections.Generic.List<global::MyPhone.Notifications.TimeRange>();

        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class TimeRange : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Nullable backing field so an absent day can be told apart from an explicit Sunday.
        /// </summary>
        private global::MyPhone.Notifications.DayOfWeek? __pbn__Day;
        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue(DayOfWeek.Sunday)]
        public global::MyPhone.Notifications.DayOfWeek Day
        {
            // An absent tag reads as DayOfWeek.Sunday, which matches the DefaultValue attribute;
            // use ShouldSerializeDay to see whether it was actually sent.
            get => __pbn__Day ?? DayOfWeek.Sunday;
            set => __pbn__Day = value;
        }
        public bool ShouldSerializeDay() => __pbn__Day != null;
        public void ResetDay() => __pbn__Day = null;

        /// <summary>
        /// From and To reuse the partial DateTime contract, so a range may carry only the parts it
        /// needs, such as hour and minute; either one may be null when absent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2)]
        public global::MyPhone.Notifications.DateTime From { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        public global::MyPhone.Notifications.DateTime To { get; set; }

        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class RequestUpdateFwdProfile : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Thin wrapper around a ForwardingProfiles payload; the payload is optional here, so a
        /// request read from the wire can have a null Update.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public global::MyPhone.Notifications.ForwardingProfiles Update { get; set; }

        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class RequestUpdateFavorites : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required action for the favorites change, written even when it holds the enum's zero
        /// value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public global::MyPhone.Notifications.ActionType Action { get; set; }

        /// <summary>
        /// Never null; each entry is one extension number string, and an empty list adds no tag 2
        /// to the message.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2)]
        public global::System.Collections.Generic.List<string> ExtensionNumbers { get; } = new global::System.Collections.Generic.List<string>();

        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
