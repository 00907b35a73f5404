/*
 * Protobuf-net message that wraps a list of PushSubscription entries together with one action
 * value. RequestUpdatePushSubscriptions carries it under its tag 1.
 */
using System;
using System.Collections.Generic;

namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContractAttribute()]
    public class PushSubscriptions : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        private MyPhone.Notifications.ActionType? __pbn__Action;
        [global::ProtoBuf.ProtoMemberAttribute(1)]
        [global::System.ComponentModel.DefaultValue(MyPhone.Notifications.ActionType.NoUpdates)]
        public MyPhone.Notifications.ActionType Action
        {
            // When unset, this reads as the zero value of ActionType.
            get => __pbn__Action.GetValueOrDefault();
            set => __pbn__Action = value;
        }

        public bool ShouldSerializeAction() => __pbn__Action != null;
        public void ResetAction() => __pbn__Action = null;

        /// <summary>
        /// Get-only and created empty, so it is never null. The serializer adds decoded items into
        /// this list, and an empty list writes no tag 2 entries.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2)]
        public List<MyPhone.Notifications.PushSubscription> Items { get; } = [];

    }
}
