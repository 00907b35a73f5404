/*
 * Defines the protobuf-net message contracts for requests about calls, conferences, contacts and
 * system parameters. Each class maps its properties to numbered protobuf fields, and only those
 * numbers identify a field in the binary encoding. Required fields are plain auto-properties.
 * Optional fields keep a nullable or reference backing field, so the object knows whether a value
 * was ever assigned. The getter falls back to a default when nothing was assigned, and the
 * ShouldSerialize/Reset pair reports or clears that presence. Every class also keeps an extension
 * store, so fields it does not declare survive a read followed by a write.
 */
using ProtoBuf;
using System.ComponentModel;

namespace MyPhone.Notifications
{
    /// <summary>
    /// Barge-in request: the connection id and mode are required, while the device contact and
    /// call-control flag are optional and tracked for presence.
    /// </summary>
    [ProtoBuf.ProtoContract()]
    public class RequestBargeInCall : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// IsRequired makes protobuf-net write this field on every serialization, even when it
        /// holds 0, so the receiver always sees it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public int LocalConnectionId { get; set; }

        /// <summary>
        /// Name only sets the field's name in a schema or text form; on the binary wire the field
        /// is still identified by tag 2.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"mode")]
        public BargeInMode Mode { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        [global::System.ComponentModel.DefaultValue("")]
        public string DeviceContact
        {
            // Coalescing to "" means callers never get null, but the getter alone cannot tell an
            // unset value from an explicitly empty one.
            get => __pbn__DeviceContact ?? "";
            set => __pbn__DeviceContact = value;
        }
        /// <summary>
        /// protobuf-net calls ShouldSerializeX by convention to decide whether to write field X;
        /// this returns true once any non-null value is assigned, including "".
        /// </summary>
        public bool ShouldSerializeDeviceContact() => __pbn__DeviceContact != null;
        /// <summary>
        /// After a reset the field counts as unset again: the getter returns "" and
        /// ShouldSerializeDeviceContact returns false.
        /// </summary>
        public void ResetDeviceContact() => __pbn__DeviceContact = null;
        private string __pbn__DeviceContact;

        [global::ProtoBuf.ProtoMember(4)]
        // default value is false
        public bool EnableCallControl
        {
            // The nullable bool lets an explicit false, which counts as present, be told apart
            // from never assigned; both read back as false.
            get => __pbn__EnableCallControl ?? false;
            set => __pbn__EnableCallControl = value;
        }
        public bool ShouldSerializeEnableCallControl() => __pbn__EnableCallControl != null;
        public void ResetEnableCallControl() => __pbn__EnableCallControl = null;
        private bool? __pbn__EnableCallControl;

        /// <summary>
        /// Holds fields the reader did not recognise, so they are written back out unchanged
        /// instead of being dropped.
        /// </summary>
        private global::ProtoBuf.IExtension __pbn__extensionData;
        /// <summary>
        /// Explicit interface implementation keeps this method off the class's public surface; the
        /// store is created only when createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    /// <summary>
    /// Divert request: all four fields are required, so no presence tracking or fallback defaults
    /// apply here.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class RequestDivertCall : global::ProtoBuf.IExtensible
    {
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public int LocalConnectionId { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public bool IsLocal { get; set; }

        /// <summary>
        /// Destination has no fallback, unlike the optional strings, so it reads as null until
        /// something is assigned.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true)]
        public string Destination { get; set; }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"vmail")]
        public bool Vmail { get; set; }

        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    /// <summary>
    /// Pickup request: only the connection id is required, and the flags and device id default when
    /// absent.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class RequestPickupCall : global::ProtoBuf.IExtensible
    {
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public int LocalConnectionId { get; set; }

        /// <summary>
        /// IsLocal is optional here but required in the divert, transfer and conference-join
        /// requests, so an unset value reads as false.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2)]
        // default value is false
        public bool IsLocal
        {
            get => __pbn__IsLocal ?? false;
            set => __pbn__IsLocal = value;
        }
        public bool ShouldSerializeIsLocal() => __pbn__IsLocal != null;
        public void ResetIsLocal() => __pbn__IsLocal = null;
        private bool? __pbn__IsLocal;

        [global::ProtoBuf.ProtoMember(3)]
        [global::System.ComponentModel.DefaultValue("")]
        public string DeviceID
        {
            // Same presence pattern as the other optional strings: an unset DeviceID reads as ""
            // and ShouldSerializeDeviceID returns false.
            get => __pbn__DeviceID ?? "";
            set => __pbn__DeviceID = value;
        }
        public bool ShouldSerializeDeviceID() => __pbn__DeviceID != null;
        public void ResetDeviceID() => __pbn__DeviceID = null;
        private string __pbn__DeviceID;

        [global::ProtoBuf.ProtoMember(4)]
        // default value is false
        public bool EnableCallControl
        {
            get => __pbn__EnableCallControl ?? false;
            set => __pbn__EnableCallControl = value;
        }
        public bool ShouldSerializeEnableCallControl() => __pbn__EnableCallControl != null;
        public void ResetEnableCallControl() => __pbn__EnableCallControl = null;
        private bool? __pbn__EnableCallControl;


        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    /// <summary>
    /// Transfer request: the same three required fields as a divert, without the Vmail flag.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class RequestTransferCall : global::ProtoBuf.IExtensible
    {
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public int LocalConnectionId { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public bool IsLocal { get; set; }

        /// <summary>
        /// Required but nullable; a caller must assign it, because the property has no default of
        /// its own.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true)]
        public string Destination { get; set; }

        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    /// <summary>
    /// Make-call request: it is keyed by a destination string instead of a local connection id, and
    /// only the destination is required.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class RequestMakeCall : global::ProtoBuf.IExtensible
    {
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public string Destination { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        // default value is false
        public bool UseIntercomToSource
        {
            // Reads false both when explicitly cleared to false and when never set; use
            // ShouldSerializeUseIntercomToSource to tell the two apart.
            get => __pbn__UseIntercomToSource ?? false;
            set => __pbn__UseIntercomToSource = value;
        }
        public bool ShouldSerializeUseIntercomToSource() => __pbn__UseIntercomToSource != null;
        public void ResetUseIntercomToSource() => __pbn__UseIntercomToSource = null;
        private bool? __pbn__UseIntercomToSource;

        [global::ProtoBuf.ProtoMember(3)]
        [global::System.ComponentModel.DefaultValue("")]
        public string DeviceID
        {
            get => __pbn__DeviceID ?? "";
            set => __pbn__DeviceID = value;
        }
        public bool ShouldSerializeDeviceID() => __pbn__DeviceID != null;
        public void ResetDeviceID() => __pbn__DeviceID = null;
        private string __pbn__DeviceID;

        [global::ProtoBuf.ProtoMember(4)]
        // default value is false
        public bool EnableCallControl
        {
            get => __pbn__EnableCallControl ?? false;
            set => __pbn__EnableCallControl = value;
        }
        public bool ShouldSerializeEnableCallControl() => __pbn__EnableCallControl != null;
        public void ResetEnableCallControl() => __pbn__EnableCallControl = null;
        private bool? __pbn__EnableCallControl;

        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    /// <summary>
    /// Carries only the required connection id.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class RequestAutoAnswerConnection : global::ProtoBuf.IExtensible
    {
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public int LocalConnectionId { get; set; }

        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    /// <summary>
    /// Join request with three required fields: a contact string and two local connection ids.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class RequestJoinCalls : global::ProtoBuf.IExtensible
    {
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public string DeviceContact { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public int MovePartyOfLocalConnectionId { get; set; }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true)]
        public int ReplaceLocalConnectionIdWithMovedParty { get; set; }

        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract()]
    public class RequestJoinCallParticipantsToConference : global::ProtoBuf.IExtensible
    {
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public int LocalConnectionId { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public bool IsLocal { get; set; }

        /// <summary>
        /// Optional conference PIN; an unset value reads as "".
        /// </summary>
        [global::ProtoBuf.ProtoMember(3)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ConferencePIN
        {
            get => __pbn__ConferencePIN ?? "";
            set => __pbn__ConferencePIN = value;
        }
        public bool ShouldSerializeConferencePIN() => __pbn__ConferencePIN != null;
        public void ResetConferencePIN() => __pbn__ConferencePIN = null;
        private string __pbn__ConferencePIN;

        /// <summary>
        /// The DefaultValue attribute and the getter's fallback both name ThisConnection, so they
        /// agree on what an unset field means.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4)]
        [global::System.ComponentModel.DefaultValue(OptConnectParticipant.ThisConnection)]
        public OptConnectParticipant Participants
        {
            // Example: a new instance returns ThisConnection while ShouldSerializeParticipants is
            // false; after assigning ThisConnection explicitly, the read value is the same but
            // ShouldSerializeParticipants becomes true.
            get => __pbn__Participants ?? OptConnectParticipant.ThisConnection;
            set => __pbn__Participants = value;
        }
        public bool ShouldSerializeParticipants() => __pbn__Participants != null;
        public void ResetParticipants() => __pbn__Participants = null;
        private OptConnectParticipant? __pbn__Participants;

        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    /// <summary>
    /// Contact update request: the action and the new contact are required, and the image bytes are
    /// optional.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class RequestUpdateContact : global::ProtoBuf.IExtensible
    {
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public ActionType Action { get; set; }

        /// <summary>
        /// Contact is a nested message type, so its own contract governs how its fields are encoded
        /// inside tag 2.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public Contact NewContact { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        public byte[] ImageContent
        {
            // Unlike the optional strings, this getter has no fallback, so an unset image reads as
            // null rather than an empty array.
            get => __pbn__ImageContent;
            set => __pbn__ImageContent = value;
        }

        /// <summary>
        /// Presence depends only on the reference, so assigning an empty array still counts as set.
        /// </summary>
        public bool ShouldSerializeImageContent() => __pbn__ImageContent != null;
        public void ResetImageContent() => __pbn__ImageContent = null;
        private byte[] __pbn__ImageContent;

        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    /// <summary>
    /// Conference change request: all five fields are optional strings, so an instance with nothing
    /// assigned carries no declared fields at all.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class RequestChangeConference : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The lowercase Name values on these members affect only schema and text naming; the tags
        /// 1 to 5 are what the binary encoding carries.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"method")]
        [global::System.ComponentModel.DefaultValue("")]
        public string Method
        {
            get => __pbn__Method ?? "";
            set => __pbn__Method = value;
        }
        public bool ShouldSerializeMethod() => __pbn__Method != null;
        public void ResetMethod() => __pbn__Method = null;
        private string __pbn__Method;

        [global::ProtoBuf.ProtoMember(2, Name = @"member")]
        [global::System.ComponentModel.DefaultValue("")]
        public string Member
        {
            get => __pbn__Member ?? "";
            set => __pbn__Member = value;
        }
        public bool ShouldSerializeMember() => __pbn__Member != null;
        public void ResetMember() => __pbn__Member = null;
        private string __pbn__Member;

        /// <summary>
        /// Mute and Hold are strings rather than bools, so their accepted values are whatever the
        /// receiver parses; unset reads as "".
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name = @"mute")]
        [global::System.ComponentModel.DefaultValue("")]
        public string Mute
        {
            get => __pbn__Mute ?? "";
            set => __pbn__Mute = value;
        }
        public bool ShouldSerializeMute() => __pbn__Mute != null;
        public void ResetMute() => __pbn__Mute = null;
        private string __pbn__Mute;

        [global::ProtoBuf.ProtoMember(4, Name = @"hold")]
        [global::System.ComponentModel.DefaultValue("")]
        public string Hold
        {
            get => __pbn__Hold ?? "";
            set => __pbn__Hold = value;
        }
        public bool ShouldSerializeHold() => __pbn__Hold != null;
        public void ResetHold() => __pbn__Hold = null;
        private string __pbn__Hold;

        /// <summary>
        /// Optional PIN string following the same presence rules as the other members.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, Name = @"pin")]
        [global::System.ComponentModel.DefaultValue("")]
        public string Pin
        {
            get => __pbn__Pin ?? "";
            set => __pbn__Pin = value;
        }
        public bool ShouldSerializePin() => __pbn__Pin != null;
        public void ResetPin() => __pbn__Pin = null;
        private string __pbn__Pin;

        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    /// <summary>
    /// Has no declared fields; the request type alone carries its meaning, apart from any preserved
    /// extension data.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class RequestGetSystemParameters : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
