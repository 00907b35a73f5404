/*
 * Defines two protobuf-net message contracts. IVRInfo is one entry: an action, a numeric id, a
 * name, a number and a nested LocalConnections message of waiting calls. IVRs is a container with
 * its own action and a repeated list of those entries. Each scalar sits in a nullable backing
 * field, so its ShouldSerialize method can tell protobuf-net whether the value was ever set, while
 * the public getter still returns a non-null value. Fields that the contract does not declare are
 * kept in the extension object, so they survive a read-then-write round trip.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContractAttribute()]
    public class IVRInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Store for undeclared wire fields; Extensible.GetExtensionObject allocates it on first
        /// use only when createIfMissing is true.
        /// </summary>
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// Null means never set or reset. The getter maps null to default(ActionType), so reading
        /// Action cannot tell unset apart from an explicit zero value; ShouldSerializeAction can.
        /// </summary>
        private MyPhone.Notifications.ActionType? __pbn__Action;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = @"Action")]
        [global::System.ComponentModel.DefaultValue(MyPhone.Notifications.ActionType.NoUpdates)]
        public MyPhone.Notifications.ActionType Action
        {
            get { return __pbn__Action ?? default(MyPhone.Notifications.ActionType); }
            set { __pbn__Action = value; }
        }
        /// <summary>
        /// protobuf-net writes field 1 only when this returns true, so an assigned value is sent
        /// even if it equals the getter's fallback.
        /// </summary>
        public bool ShouldSerializeAction() => __pbn__Action != null;
        public void ResetAction() => __pbn__Action = null;
        /// <summary>
        /// Example: a new IVRInfo reads Id as 0 and omits field 2; after Id = 0 it still reads 0,
        /// but field 2 is now written with value 0.
        /// </summary>
        private int? __pbn__Id;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = @"Id")]
        public int Id
        {
            get { return __pbn__Id ?? default(int); }
            set { __pbn__Id = value; }
        }
        public bool ShouldSerializeId() => __pbn__Id != null;
        public void ResetId() => __pbn__Id = null;
        private string __pbn__Name;
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name
        {
            get { return __pbn__Name ?? ""; }
            // Assigning null does the same as ResetName: the getter returns "" and field 3 is left
            // off the wire.
            set { __pbn__Name = value; }
        }
        public bool ShouldSerializeName() => __pbn__Name != null;
        public void ResetName() => __pbn__Name = null;
        private string __pbn__Number;
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name = @"Number", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Number
        {
            get { return __pbn__Number ?? ""; }
            set { __pbn__Number = value; }
        }
        public bool ShouldSerializeNumber() => __pbn__Number != null;
        public void ResetNumber() => __pbn__Number = null;
        /// <summary>
        /// No presence flag here: null stands for an absent nested message, so readers must
        /// null-check before walking the waiting calls.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name = @"WaitingCalls")]
        public global::MyPhone.Notifications.LocalConnections WaitingCalls { get; set; }
    }
    [global::ProtoBuf.ProtoContractAttribute()]
    public class IVRs : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        private MyPhone.Notifications.ActionType? __pbn__Action;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = @"Action")]
        [global::System.ComponentModel.DefaultValue(MyPhone.Notifications.ActionType.NoUpdates)]
        public MyPhone.Notifications.ActionType Action
        {
            get { return __pbn__Action ?? default(MyPhone.Notifications.ActionType); }
            set { __pbn__Action = value; }
        }
        public bool ShouldSerializeAction() => __pbn__Action != null;
        public void ResetAction() => __pbn__Action = null;
        /// <summary>
        /// Created with the instance and has no setter, so it is never null. Deserializing adds
        /// each field-2 entry to this list, and an empty list writes nothing.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, Name = @"Items")]
        public List<global::MyPhone.Notifications.IVRInfo> Items { get; } = new List<global::MyPhone.Notifications.IVRInfo>();
    }
}
