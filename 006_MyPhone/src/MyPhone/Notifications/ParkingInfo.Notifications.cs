/*
 * Defines the protobuf-net contracts for parking entries and their container. The field layout
 * matches the IVR pair: ParkingInfo carries action, id, name, number and a nested LocalConnections
 * of waiting calls, and Parkings wraps an action plus a repeated list of ParkingInfo. Every scalar
 * keeps a nullable backing field, and its ShouldSerialize and Reset pair control whether that
 * field goes on the wire. Reading an unset scalar yields the type's default or an empty string
 * rather than null.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContractAttribute()]
    public class ParkingInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Holds unknown fields read from the wire, so a re-serialized message still carries them;
        /// it stays null until something asks for it with createIfMissing.
        /// </summary>
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// Nullable so that "not sent" survives a round trip; the getter falls back to
        /// default(ActionType) when this is null.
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
        /// Consulted by protobuf-net before writing field 1; ResetAction below makes it false
        /// again.
        /// </summary>
        public bool ShouldSerializeAction() => __pbn__Action != null;
        public void ResetAction() => __pbn__Action = null;
        /// <summary>
        /// Field 2. An explicit 0 and an unset id both read as 0, but only the explicit one is
        /// serialized.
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
            // Setting null behaves like ResetName: the getter yields "" and field 3 is not
            // written.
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
        /// Field 5 is a nested message, and null means it was absent; there is no ShouldSerialize
        /// method because the reference itself shows presence.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name = @"WaitingCalls")]
        public global::MyPhone.Notifications.LocalConnections WaitingCalls { get; set; }
    }
    [global::ProtoBuf.ProtoContractAttribute()]
    public class Parkings : global::ProtoBuf.IExtensible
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
        /// Read-only list initialized per instance, so callers add to it rather than replace it;
        /// each ParkingInfo becomes one field-2 entry, in list order.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, Name = @"Items")]
        public List<global::MyPhone.Notifications.ParkingInfo> Items { get; } = new List<global::MyPhone.Notifications.ParkingInfo>();
    }
}
