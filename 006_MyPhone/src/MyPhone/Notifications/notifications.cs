/*
 * Defines protobuf-net message contracts for a group and its member list. Each optional scalar
 * sits in a nullable backing field, so the class can tell "never set" apart from "set to the
 * default". The public getter substitutes the default, ShouldSerializeX reports whether a value
 * was assigned, and ResetX returns the field to unset. protobuf-net consults those
 * ShouldSerializeX methods when writing, so only assigned fields go on the wire. Group nests a
 * GroupMembers message at field 5, which carries its own action and a repeated list of GroupMember
 * entries.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace MyPhone.Notifications
{
    [ProtoContract()]
    public class GroupMembers : IExtensible
    {
        /// <summary>
        /// Holds fields read from the wire that this contract does not recognize, so they are
        /// written back out when the message is re-serialized instead of being dropped.
        /// GetExtensionObject creates it lazily only when createIfMissing is true.
        /// </summary>
        private ProtoBuf.IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// Null means the action was never set; the getter then reports NoUpdates, which matches
        /// the DefaultValue on the property.
        /// </summary>
        private ActionType? __pbn__Action;
        [ProtoMember(1), DefaultValue(ActionType.NoUpdates)]
        public ActionType Action
        {
            get => __pbn__Action ?? ActionType.NoUpdates;
            set => __pbn__Action = value;
        }
        /// <summary>
        /// Example: assigning Action = ActionType.NoUpdates makes this true, so the value is
        /// written even though it equals the default; only ResetAction takes it back off the wire.
        /// </summary>
        public bool ShouldSerializeAction() => __pbn__Action != null;
        public void ResetAction() => __pbn__Action = null;

        /// <summary>
        /// The reference is read-only, so callers and the deserializer add to this one list rather
        /// than replacing it; it starts empty and the property never returns null.
        /// </summary>
        private readonly List<GroupMember> _items = new List<GroupMember>();
        [ProtoMember(2)]
        public List<GroupMember> Items => _items;
    }

    [ProtoContract()]
    public class Group : IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        
        private ActionType? __pbn__Action;
        [ProtoMember(1), DefaultValue(ActionType.NoUpdates)]
        public ActionType Action
        {
            get => __pbn__Action ?? ActionType.NoUpdates;
            set => __pbn__Action = value;
        }
        public bool ShouldSerializeAction() => __pbn__Action != null;
        public void ResetAction() => __pbn__Action = null;

        /// <summary>
        /// An unset Id reads as 0, so a real Id of 0 can be told apart from a missing Id only
        /// through ShouldSerializeId.
        /// </summary>
        private int? __pbn__Id;
        [ProtoMember(2)]
        public int Id
        {
            get => __pbn__Id ?? default;
            set => __pbn__Id = value;
        }
        public bool ShouldSerializeId() => __pbn__Id != null;
        public void ResetId() => __pbn__Id = null;

        /// <summary>
        /// Null marks an unset name, and the getter turns it into an empty string so callers never
        /// see null. Assigning null through the setter has the same effect as ResetName.
        /// </summary>
        private string __pbn__Name;
        [ProtoMember(3), DefaultValue("")]
        public string Name
        {
            get => __pbn__Name ?? "";
            set => __pbn__Name = value;
        }
        public bool ShouldSerializeName() => __pbn__Name != null;
        public void ResetName() => __pbn__Name = null;

        /// <summary>
        /// Members and the four operator destinations below are plain auto-properties with no
        /// presence helpers; they read null until assigned.
        /// </summary>
        [ProtoMember(5)]
        public GroupMembers Members { get; set; }

        private string __pbn__Language;
        [ProtoMember(6), DefaultValue("")]
        public string Language
        {
            get => __pbn__Language ?? "";
            set => __pbn__Language = value;
        }
        public bool ShouldSerializeLanguage() => __pbn__Language != null;
        public void ResetLanguage() => __pbn__Language = null;

        /// <summary>
        /// An unset hours mode reads as GHMDefault, while ShouldSerializeCurrentGroupHours still
        /// distinguishes an explicitly assigned GHMDefault from no value at all.
        /// </summary>
        private GroupHoursMode? __pbn__CurrentGroupHours;
        [ProtoMember(7), DefaultValue(GroupHoursMode.GHMDefault)]
        public GroupHoursMode CurrentGroupHours
        {
            get => __pbn__CurrentGroupHours ?? GroupHoursMode.GHMDefault;
            set => __pbn__CurrentGroupHours = value;
        }
        public bool ShouldSerializeCurrentGroupHours() => __pbn__CurrentGroupHours != null;
        public void ResetCurrentGroupHours() => __pbn__CurrentGroupHours = null;

        /// <summary>
        /// Unlike the fields above, this DateTime has no nullable backing field. It always holds a
        /// value, DateTime.MinValue when never assigned, and offers no ShouldSerialize or Reset
        /// helper.
        /// </summary>
        [ProtoMember(8)]
        public DateTime OverrideExpiresAt { get; set; }
        [ProtoMember(9)]
        public ForwardDestination OpenedHoursOperator { get; set; }
        [ProtoMember(10)]
        public ForwardDestination BreakTimeOperator { get; set; }
        [ProtoMember(11)]
        public ForwardDestination ClosedHoursOperator { get; set; }
        [ProtoMember(12)]
        public ForwardDestination CustomOperator { get; set; }

        /// <summary>
        /// The four prompt texts in fields 13 to 16 follow the same rule as Name: null means unset,
        /// and the getter reads it as an empty string.
        /// </summary>
        private string __pbn__OpenedHoursPrompt;
        [ProtoMember(13), DefaultValue("")]
        public string OpenedHoursPrompt
        {
            get => __pbn__OpenedHoursPrompt ?? "";
            set => __pbn__OpenedHoursPrompt = value;
        }
        public bool ShouldSerializeOpenedHoursPrompt() => __pbn__OpenedHoursPrompt != null;
        public void ResetOpenedHoursPrompt() => __pbn__OpenedHoursPrompt = null;

        private string __pbn__ClosedHoursPrompt;
        [ProtoMember(14), DefaultValue("")]
        public string ClosedHoursPrompt
        {
            get => __pbn__ClosedHoursPrompt ?? "";
            set => __pbn__ClosedHoursPrompt = value;
        }
        public bool ShouldSerializeClosedHoursPrompt() => __pbn__ClosedHoursPrompt != null;
        public void ResetClosedHoursPrompt() => __pbn__ClosedHoursPrompt = null;

        private string __pbn__BreakTimePrompt;
        [ProtoMember(15), DefaultValue("")]
        public string BreakTimePrompt
        {
            get => __pbn__BreakTimePrompt ?? "";
            set => __pbn__BreakTimePrompt = value;
        }
        public bool ShouldSerializeBreakTimePrompt() => __pbn__BreakTimePrompt != null;
        public void ResetBreakTimePrompt() => __pbn__BreakTimePrompt = null;

        private string __pbn__CustomPrompt;
        [ProtoMember(16), DefaultValue("")]
        public string CustomPrompt
        {
            get => __pbn__CustomPrompt ?? "";
            set => __pbn__CustomPrompt = value;
        }
        public bool ShouldSerializeCustomPrompt() => __pbn__CustomPrompt != null;
        public void ResetCustomPrompt() => __pbn__CustomPrompt = null;

        /// <summary>
        /// The boolean flags read false when unset. Because each backing field is bool?, an
        /// explicitly assigned false is still serialized, while an unset flag is not.
        /// </summary>
        private bool? __pbn__DisableCustomPrompt;
        [ProtoMember(17)]
        public bool DisableCustomPrompt
        {
            get => __pbn__DisableCustomPrompt ?? default;
            set => __pbn__DisableCustomPrompt = value;
        }
        public bool ShouldSerializeDisableCustomPrompt() => __pbn__DisableCustomPrompt != null;
        public void ResetDisableCustomPrompt() => __pbn__DisableCustomPrompt = null;

        private bool? __pbn__DisableOpenedHoursPrompt;
        [ProtoMember(18)]
        public bool DisableOpenedHoursPrompt
        {
            get => __pbn__DisableOpenedHoursPrompt ?? default;
            set => __pbn__DisableOpenedHoursPrompt = value;
        }
        public bool ShouldSerializeDisableOpenedHoursPrompt() => __pbn__DisableOpenedHoursPrompt != null;
        public void ResetDisableOpenedHoursPrompt() => __pbn__DisableOpenedHoursPrompt = null;

        private bool? __pbn__DisableClosedHoursPrompt;
        [ProtoMember(19)]
        public bool DisableClosedHoursPrompt
        {
            get => __pbn__DisableClosedHoursPrompt ?? default;
            set => __pbn__DisableClosedHoursPrompt = value;
        }
        public bool ShouldSerializeDisableClosedHoursPrompt() => __pbn__DisableClosedHoursPrompt != null;
        public void ResetDisableClosedHoursPrompt() => __pbn__DisableClosedHoursPrompt = null;

        private bool? __pbn__DisableBreakTimePrompt;
        [ProtoMember(20)]
        public bool DisableBreakTimePrompt
        {
            get => __pbn__DisableBreakTimePrompt ?? default;
            set => __pbn__DisableBreakTimePrompt = value;
        }
        public bool ShouldSerializeDisableBreakTimePrompt() => __pbn__DisableBreakTimePrompt != null;
        public void ResetDisableBreakTimePrompt() => __pbn__DisableBreakTimePrompt = null;

        /// <summary>
        /// Uses the same three-state bool? scheme as the flags above: null when omitted, otherwise
        /// an explicit false or true.
        /// </summary>
        private bool? __pbn__AllowCallService;
        [ProtoMember(21)]
        public bool AllowCallService
        {
            get => __pbn__AllowCallService ?? default;
            set => __pbn__AllowCallService = value;
        }
        public bool ShouldSerializeAllowCallService() => __pbn__AllowCallService != null;
        public void ResetAllowCallService() => __pbn__AllowCallService = null;
    }
}
