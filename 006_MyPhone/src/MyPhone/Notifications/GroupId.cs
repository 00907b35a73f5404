/*
 * Holds one group entry as a protobuf message that protobuf-net reads and writes by the field
 * numbers on each property. Almost every field is stored in a nullable private slot, so the class
 * can tell a value that was never set from one set to its default. Each property's getter turns an
 * unset slot into a fallback value. ShouldSerializeX reports whether the slot holds a value, and
 * ResetX empties it. Fields this type does not declare are kept in the extension store, so they
 * are written back out when the message is serialized again.
 */
namespace MyPhone.Notifications
{
    /// <summary>
    /// A group the user belongs to, with the rights the user has in it; keyed by Id.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class GroupId : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Store for fields read from the wire that match no declared member; it stays null until
        /// protobuf-net or a caller asks for it to be created.
        /// </summary>
        private global::ProtoBuf.IExtension __pbn__extensionData;
        /// <summary>
        /// Explicit IExtensible member that protobuf-net calls to find unknown fields. With
        /// createIfMissing false it can return null, and with true the shared helper fills the
        /// field above by ref.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// An unset Action reads as NoUpdates, the same value the DefaultValue attribute declares.
        /// A message that never carried field 1 therefore looks like "no updates" to readers.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
        public ActionType Action
        {
            get => __pbn__Action ?? ActionType.NoUpdates;
            set => __pbn__Action = value;
        }
        /// <summary>
        /// Returns true once Action has been assigned any value, even NoUpdates. protobuf-net
        /// follows this ShouldSerialize naming pattern when deciding whether to write field 1.
        /// </summary>
        public bool ShouldSerializeAction() => __pbn__Action != null;
        /// <summary>
        /// Puts Action back to unset: the getter again returns NoUpdates and ShouldSerializeAction
        /// returns false.
        /// </summary>
        public void ResetAction() => __pbn__Action = null;
        private ActionType? __pbn__Action;

        /// <summary>
        /// Id reads as 0 when unset. Assigning 0 explicitly makes ShouldSerializeId true, so an
        /// explicit 0 is still distinguishable from a missing Id.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2)]
        public int Id
        {
            get => __pbn__Id ?? default;
            set => __pbn__Id = value;
        }
        public bool ShouldSerializeId() => __pbn__Id != null;
        public void ResetId() => __pbn__Id = null;
        private int? __pbn__Id;

        /// <summary>
        /// Assigning null stores null, so the getter returns "" and ShouldSerializeName returns
        /// false. Setting null therefore has the same effect as ResetName, while setting "" marks
        /// the field as present.
        /// </summary>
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

        /// <summary>
        /// Each right below reads as false when unset. Only ShouldSerializeX separates an explicit
        /// false from an absent value. Every flag has its own slot, so setting one never changes
        /// another.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4)]
        public bool AllowChangePresence
        {
            get => __pbn__AllowChangePresence ?? default;
            set => __pbn__AllowChangePresence = value;
        }
        public bool ShouldSerializeAllowChangePresence() => __pbn__AllowChangePresence != null;
        public void ResetAllowChangePresence() => __pbn__AllowChangePresence = null;
        private bool? __pbn__AllowChangePresence;

        [global::ProtoBuf.ProtoMember(5)]
        public bool ShowGroupMembers
        {
            get => __pbn__ShowGroupMembers ?? default;
            set => __pbn__ShowGroupMembers = value;
        }
        public bool ShouldSerializeShowGroupMembers() => __pbn__ShowGroupMembers != null;
        public void ResetShowGroupMembers() => __pbn__ShowGroupMembers = null;
        private bool? __pbn__ShowGroupMembers;

        [global::ProtoBuf.ProtoMember(6)]
        public bool ShowGroupCalls
        {
            get => __pbn__ShowGroupCalls ?? default;
            set => __pbn__ShowGroupCalls = value;
        }
        public bool ShouldSerializeShowGroupCalls() => __pbn__ShowGroupCalls != null;
        public void ResetShowGroupCalls() => __pbn__ShowGroupCalls = null;
        private bool? __pbn__ShowGroupCalls;

        [global::ProtoBuf.ProtoMember(7)]
        public bool ShowMyPresence
        {
            get => __pbn__ShowMyPresence ?? default;
            set => __pbn__ShowMyPresence = value;
        }
        public bool ShouldSerializeShowMyPresence() => __pbn__ShowMyPresence != null;
        public void ResetShowMyPresence() => __pbn__ShowMyPresence = null;
        private bool? __pbn__ShowMyPresence;

        [global::ProtoBuf.ProtoMember(8)]
        public bool ShowMyCalls
        {
            get => __pbn__ShowMyCalls ?? default;
            set => __pbn__ShowMyCalls = value;
        }
        public bool ShouldSerializeShowMyCalls() => __pbn__ShowMyCalls != null;
        public void ResetShowMyCalls() => __pbn__ShowMyCalls = null;
        private bool? __pbn__ShowMyCalls;

        [global::ProtoBuf.ProtoMember(9)]
        public bool PerformOperations
        {
            get => __pbn__PerformOperations ?? default;
            set => __pbn__PerformOperations = value;
        }
        public bool ShouldSerializePerformOperations() => __pbn__PerformOperations != null;
        public void ResetPerformOperations() => __pbn__PerformOperations = null;
        private bool? __pbn__PerformOperations;

        [global::ProtoBuf.ProtoMember(10)]
        public bool AssignClearOperations
        {
            get => __pbn__AssignClearOperations ?? default;
            set => __pbn__AssignClearOperations = value;
        }
        public bool ShouldSerializeAssignClearOperations() => __pbn__AssignClearOperations != null;
        public void ResetAssignClearOperations() => __pbn__AssignClearOperations = null;
        private bool? __pbn__AssignClearOperations;

        [global::ProtoBuf.ProtoMember(11)]
        public bool AllowToManageCompanyBook
        {
            get => __pbn__AllowToManageCompanyBook ?? default;
            set => __pbn__AllowToManageCompanyBook = value;
        }
        public bool ShouldSerializeAllowToManageCompanyBook() => __pbn__AllowToManageCompanyBook != null;
        public void ResetAllowToManageCompanyBook() => __pbn__AllowToManageCompanyBook = null;
        private bool? __pbn__AllowToManageCompanyBook;

        /// <summary>
        /// RoleName follows the same string rule as Name: null behaves as unset and reads as "".
        /// </summary>
        [global::ProtoBuf.ProtoMember(12)]
        [global::System.ComponentModel.DefaultValue("")]
        public string RoleName
        {
            get => __pbn__RoleName ?? "";
            set => __pbn__RoleName = value;
        }
        public bool ShouldSerializeRoleName() => __pbn__RoleName != null;
        public void ResetRoleName() => __pbn__RoleName = null;
        private string __pbn__RoleName;

        /// <summary>
        /// Number is stored exactly as given. Nothing here checks or normalizes its contents.
        /// </summary>
        [global::ProtoBuf.ProtoMember(13)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Number
        {
            get => __pbn__Number ?? "";
            set => __pbn__Number = value;
        }
        public bool ShouldSerializeNumber() => __pbn__Number != null;
        public void ResetNumber() => __pbn__Number = null;
        private string __pbn__Number;

        /// <summary>
        /// Nothing in this class keeps IsPrimaryGroup true on at most one group. Any such rule
        /// across a list of groups would need to be enforced by the code that fills them.
        /// </summary>
        [global::ProtoBuf.ProtoMember(14)]
        public bool IsPrimaryGroup
        {
            get => __pbn__IsPrimaryGroup ?? default;
            set => __pbn__IsPrimaryGroup = value;
        }
        public bool ShouldSerializeIsPrimaryGroup() => __pbn__IsPrimaryGroup != null;
        public void ResetIsPrimaryGroup() => __pbn__IsPrimaryGroup = null;
        private bool? __pbn__IsPrimaryGroup;

        [global::ProtoBuf.ProtoMember(15)]
        public bool CanSeeGroupRecordings
        {
            get => __pbn__CanSeeGroupRecordings ?? default;
            set => __pbn__CanSeeGroupRecordings = value;
        }
        public bool ShouldSerializeCanSeeGroupRecordings() => __pbn__CanSeeGroupRecordings != null;
        public void ResetCanSeeGroupRecordings() => __pbn__CanSeeGroupRecordings = null;
        private bool? __pbn__CanSeeGroupRecordings;

        /// <summary>
        /// An unset value reads as the enum's zero value via default. Unlike Action, this field
        /// declares no DefaultValue attribute.
        /// </summary>
        [global::ProtoBuf.ProtoMember(16)]
        public GroupHoursMode CurrentGroupHours
        {
            get => __pbn__CurrentGroupHours ?? default;
            set => __pbn__CurrentGroupHours = value;
        }
        public bool ShouldSerializeCurrentGroupHours() => __pbn__CurrentGroupHours != null;
        public void ResetCurrentGroupHours() => __pbn__CurrentGroupHours = null;
        private GroupHoursMode? __pbn__CurrentGroupHours;

        /// <summary>
        /// Plain auto-property with no presence slot, so there is no ShouldSerialize or Reset
        /// method for it. A new instance holds default(DateTime) until a value is assigned or read.
        /// </summary>
        [global::ProtoBuf.ProtoMember(17)]
        public DateTime OverrideExpiresAt { get; set; }
    }
}
