/*
 * Declares the protobuf-net reply to an extensions request. Action is an ActionType that reads as
 * NoUpdates when field 1 was never set, and only an explicitly set Action is written. Items holds
 * ExtensionInfo entries in field 2.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;

namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public class ResponseGetExtensions : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        private global::MyPhone.Notifications.ActionType? __pbn__Action;
        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue(global::MyPhone.Notifications.ActionType.NoUpdates)]
        public global::MyPhone.Notifications.ActionType Action
        {
            get => __pbn__Action ?? global::MyPhone.Notifications.ActionType.NoUpdates;
            set => __pbn__Action = value;
        }
        public bool ShouldSerializeAction() => __pbn__Action != null;
        public void ResetAction() => __pbn__Action = null;

        /// <summary>
        /// Get-only and created empty, so deserialization appends to it. Merging into an existing
        /// instance adds to its current items unless the list is cleared first.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2)]
        public List<ExtensionInfo> Items { get; } = new List<ExtensionInfo>();
    }
}
