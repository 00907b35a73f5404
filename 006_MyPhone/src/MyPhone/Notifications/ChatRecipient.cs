/*
 * Defines two protobuf-net message contracts for a chat participant. ChatRecipient carries
 * identity and addressing fields, and ChatRecipientEx wraps one ChatRecipient with
 * per-conversation flags and a status. Every optional scalar has a nullable backing field, so the
 * type can tell an unset field from one set to its default value. The getter substitutes the
 * default, ShouldSerializeX reports whether the field will be written, and ResetX returns it to
 * unset. Fields read from the wire that the contract does not declare are kept in the extension
 * object, so they survive a read-and-write round trip.
 */
using ProtoBuf;
using System.ComponentModel;

namespace MyPhone.Notifications
{
    /// <summary>
    /// The numbers in ProtoMember, not the order of declaration, identify each value on the wire.
    /// Renumbering a member breaks exchange with peers that use the old numbers; reordering the
    /// declarations does not.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class ChatRecipient : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Holds wire fields the contract does not declare. protobuf-net creates it on demand
        /// through GetExtensionObject when createIfMissing is true, and it stays null for messages
        /// that have no such fields.
        /// </summary>
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Null means never set or reset. Example: setting ExtNumber to "" makes
        /// ShouldSerializeExtNumber true, so field 1 is written as an empty string. After
        /// ResetExtNumber the getter still returns "", but field 1 is omitted. Assigning null
        /// through the setter has the same effect as ResetExtNumber.
        /// </summary>
        private string __pbn__ExtNumber;
        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ExtNumber
        {
            get => __pbn__ExtNumber ?? "";
            set => __pbn__ExtNumber = value;
        }
        public bool ShouldSerializeExtNumber() => __pbn__ExtNumber != null;
        public void ResetExtNumber() => __pbn__ExtNumber = null;

        private string __pbn__Name;
        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name
        {
            get => __pbn__Name ?? "";
            set => __pbn__Name = value;
        }
        public bool ShouldSerializeName() => __pbn__Name != null;
        public void ResetName() => __pbn__Name = null;

        private string __pbn__BridgeNumber;
        [global::ProtoBuf.ProtoMember(3)]
        [global::System.ComponentModel.DefaultValue("")]
        public string BridgeNumber
        {
            get => __pbn__BridgeNumber ?? "";
            set => __pbn__BridgeNumber = value;
        }
        public bool ShouldSerializeBridgeNumber() => __pbn__BridgeNumber != null;
        public void ResetBridgeNumber() => __pbn__BridgeNumber = null;

        private string __pbn__Email;
        [global::ProtoBuf.ProtoMember(4)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Email
        {
            get => __pbn__Email ?? "";
            set => __pbn__Email = value;
        }
        public bool ShouldSerializeEmail() => __pbn__Email != null;
        public void ResetEmail() => __pbn__Email = null;

        /// <summary>
        /// Plain auto-property with no ShouldSerialize pair. A null Contact writes nothing for
        /// field 5, and a message without field 5 leaves it null, so readers must check for null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5)]
        public Contact Contact { get; set; }

        /// <summary>
        /// Unlike the string members, this has no DefaultValue attribute. Unset reads as 0, so a
        /// recipient id of 0 can only be told from an absent one through
        /// ShouldSerializeIdRecipient.
        /// </summary>
        private int? __pbn__IdRecipient;
        [global::ProtoBuf.ProtoMember(6)]
        public int IdRecipient
        {
            get => __pbn__IdRecipient ?? default(int);
            set => __pbn__IdRecipient = value;
        }
        public bool ShouldSerializeIdRecipient() => __pbn__IdRecipient != null;
        public void ResetIdRecipient() => __pbn__IdRecipient = null;

        /// <summary>
        /// When unset the getter reports CRTLocal, so code that needs to know whether a type was
        /// actually sent must call ShouldSerializeRecipientType.
        /// </summary>
        private global::MyPhone.Notifications.ChatRecipientType? __pbn__RecipientType;
        [global::ProtoBuf.ProtoMember(7)]
        [global::System.ComponentModel.DefaultValue(global::MyPhone.Notifications.ChatRecipientType.CRTLocal)]
        public global::MyPhone.Notifications.ChatRecipientType RecipientType
        {
            get => __pbn__RecipientType ?? global::MyPhone.Notifications.ChatRecipientType.CRTLocal;
            set => __pbn__RecipientType = value;
        }
        public bool ShouldSerializeRecipientType() => __pbn__RecipientType != null;
        public void ResetRecipientType() => __pbn__RecipientType = null;

        private string __pbn__PhoneNumber;
        [global::ProtoBuf.ProtoMember(8)]
        [global::System.ComponentModel.DefaultValue("")]
        public string PhoneNumber
        {
            get => __pbn__PhoneNumber ?? "";
            set => __pbn__PhoneNumber = value;
        }
        public bool ShouldSerializePhoneNumber() => __pbn__PhoneNumber != null;
        public void ResetPhoneNumber() => __pbn__PhoneNumber = null;

        private string __pbn__IpAddress;
        [global::ProtoBuf.ProtoMember(9)]
        [global::System.ComponentModel.DefaultValue("")]
        public string IpAddress
        {
            get => __pbn__IpAddress ?? "";
            set => __pbn__IpAddress = value;
        }
        public bool ShouldSerializeIpAddress() => __pbn__IpAddress != null;
        public void ResetIpAddress() => __pbn__IpAddress = null;

        /// <summary>
        /// Reads false when unset, like the other bools here. Setting it to false explicitly still
        /// writes field 10.
        /// </summary>
        private bool? __pbn__IsModerator;
        [global::ProtoBuf.ProtoMember(10)]
        public bool IsModerator
        {
            get => __pbn__IsModerator ?? false;
            set => __pbn__IsModerator = value;
        }
        public bool ShouldSerializeIsModerator() => __pbn__IsModerator != null;
        public void ResetIsModerator() => __pbn__IsModerator = null;

        private string __pbn__MemberGid;
        [global::ProtoBuf.ProtoMember(11)]
        [global::System.ComponentModel.DefaultValue("")]
        public string MemberGid
        {
            get => __pbn__MemberGid ?? "";
            set => __pbn__MemberGid = value;
        }
        public bool ShouldSerializeMemberGid() => __pbn__MemberGid != null;
        public void ResetMemberGid() => __pbn__MemberGid = null;

        private string __pbn__UserData;
        [global::ProtoBuf.ProtoMember(12)]
        [global::System.ComponentModel.DefaultValue("")]
        public string UserData
        {
            get => __pbn__UserData ?? "";
            set => __pbn__UserData = value;
        }
        public bool ShouldSerializeUserData() => __pbn__UserData != null;
        public void ResetUserData() => __pbn__UserData = null;
    }

    /// <summary>
    /// Wraps a ChatRecipient as field 1, plus flags and a status. Recipient follows the same null
    /// rule as Contact: null is omitted, and a message with no field 1 reads back as null.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class ChatRecipientEx : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public ChatRecipient Recipient { get; set; }

        /// <summary>
        /// Marked Obsolete, so new uses are flagged, yet it is still declared as field 2 and still
        /// reads and writes. Without this member, incoming field 2 values would be stored in the
        /// extension data instead.
        /// </summary>
        private bool? __pbn__IsAnonymousActive;
        [global::ProtoBuf.ProtoMember(2)]
        [global::System.Obsolete]
        public bool IsAnonymousActive
        {
            get => __pbn__IsAnonymousActive ?? false;
            set => __pbn__IsAnonymousActive = value;
        }
        public bool ShouldSerializeIsAnonymousActive() => __pbn__IsAnonymousActive != null;
        public void ResetIsAnonymousActive() => __pbn__IsAnonymousActive = null;

        private bool? __pbn__IsRemoved;
        [global::ProtoBuf.ProtoMember(3)]
        public bool IsRemoved
        {
            get => __pbn__IsRemoved ?? false;
            set => __pbn__IsRemoved = value;
        }
        public bool ShouldSerializeIsRemoved() => __pbn__IsRemoved != null;
        public void ResetIsRemoved() => __pbn__IsRemoved = null;

        private bool? __pbn__IsWhisperer;
        [global::ProtoBuf.ProtoMember(4)]
        public bool IsWhisperer
        {
            get => __pbn__IsWhisperer ?? false;
            set => __pbn__IsWhisperer = value;
        }
        public bool ShouldSerializeIsWhisperer() => __pbn__IsWhisperer != null;
        public void ResetIsWhisperer() => __pbn__IsWhisperer = null;

        private bool? __pbn__CanAddUsers;
        [global::ProtoBuf.ProtoMember(5)]
        public bool CanAddUsers
        {
            get => __pbn__CanAddUsers ?? false;
            set => __pbn__CanAddUsers = value;
        }
        public bool ShouldSerializeCanAddUsers() => __pbn__CanAddUsers != null;
        public void ResetCanAddUsers() => __pbn__CanAddUsers = null;

        private bool? __pbn__CanBeDeleted;
        [global::ProtoBuf.ProtoMember(6)]
        public bool CanBeDeleted
        {
            get => __pbn__CanBeDeleted ?? false;
            set => __pbn__CanBeDeleted = value;
        }
        public bool ShouldSerializeCanBeDeleted() => __pbn__CanBeDeleted != null;
        public void ResetCanBeDeleted() => __pbn__CanBeDeleted = null;

        /// <summary>
        /// Unset reads as CRSAvailable. ShouldSerializeStaus distinguishes an absent status from an
        /// explicit CRSAvailable, and only the explicit value is written.
        /// </summary>
        private global::MyPhone.Notifications.ChatRecipientStatus? __pbn__Staus;
        [global::ProtoBuf.ProtoMember(7)]
        [global::System.ComponentModel.DefaultValue(global::MyPhone.Notifications.ChatRecipientStatus.CRSAvailable)]
        public global::MyPhone.Notifications.ChatRecipientStatus Staus
        {
            get => __pbn__Staus ?? global::MyPhone.Notifications.ChatRecipientStatus.CRSAvailable;
            set => __pbn__Staus = value;
        }
        public bool ShouldSerializeStaus() => __pbn__Staus != null;
        public void ResetStaus() => __pbn__Staus = null;
    }
}
