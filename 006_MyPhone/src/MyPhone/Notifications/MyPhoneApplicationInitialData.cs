/*
 * Declares two more protobuf-net contracts in the same presence-tracking style. ForwardingProfiles
 * holds an Action, a list of ForwardingProfile items and a BossSecretaryRule, and
 * OfficeHoursFPType pairs two OfficeHoursRule messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace MyPhone.Notifications
{
    [ProtoContract]
    public partial class ForwardingProfiles : IExtensible
    {
        private IExtension __pbn__extensionData;
        /// <summary>
        /// Nullable so that presence is tracked; null means Action was never set or was reset, and
        /// the getter then reads NoUpdates.
        /// </summary>
        private global::MyPhone.Notifications.ActionType? __pbn__Action;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1), DefaultValue(ActionType.NoUpdates)]
        public global::MyPhone.Notifications.ActionType Action
        {
            get => __pbn__Action ?? global::MyPhone.Notifications.ActionType.NoUpdates;
            set => __pbn__Action = value;
        }

        public bool ShouldSerializeAction()
        {
            return __pbn__Action != null;
        }

        public void ResetAction()
        {
            __pbn__Action = null;
        }

        /// <summary>
        /// Get-only and never null; deserialization appends to it in wire order.
        /// </summary>
        [ProtoMember(2)]
        public List<global::MyPhone.Notifications.ForwardingProfile> Items { get; } = new List<global::MyPhone.Notifications.ForwardingProfile>();

        [ProtoMember(3)]
        public global::MyPhone.Notifications.BossSecretaryRule BossSecretary { get; set; }
    }

    [ProtoContract]
    public partial class OfficeHoursFPType : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        /// <summary>
        /// Both rules are nullable message references under tags 1 and 2; a rule left null is
        /// omitted from the output.
        /// </summary>
        [ProtoMember(1)]
        public global::MyPhone.Notifications.OfficeHoursRule ExtSpecHours { get; set; }

        [ProtoMember(2)]
        public global::MyPhone.Notifications.OfficeHoursRule AwayHours { get; set; }
    }
}
