/*
 * Carries the WebRTC endpoint state as a protobuf-net message: an update action, a repeated list
 * of WebRTCCall items, a registration flag and a device contact string. Each optional scalar keeps
 * a nullable backing field, so a field that was never set differs from one set to its default
 * value. protobuf-net calls the ShouldSerialize methods to write only the fields that are present.
 */
namespace MyPhone.Notifications
{
    /// <summary>
    /// The state of the user's WebRTC endpoint and its calls.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class MyWebRTCEndpoint : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Holds fields the serializer read but this contract does not know, so they survive a
        /// read-then-write round trip.
        /// </summary>
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
        public ActionType Action
        {
            // An unset action reads as NoUpdates but is not written; assigning NoUpdates
            // explicitly still marks it present and written.
            get => __pbn__Action ?? ActionType.NoUpdates;
            set => __pbn__Action = value;
        }
        public bool ShouldSerializeAction() => __pbn__Action != null;
        public void ResetAction() => __pbn__Action = null;
        private ActionType? __pbn__Action;

        [global::ProtoBuf.ProtoMember(2)]
        public global::System.Collections.Generic.List<WebRTCCall> Items { get; } = new global::System.Collections.Generic.List<WebRTCCall>();

        [global::ProtoBuf.ProtoMember(3)]
        public bool isWebRTCEnpointRegistered
        {
            get => __pbn__isWebRTCEnpointRegistered ?? default;
            set => __pbn__isWebRTCEnpointRegistered = value;
        }
        public bool ShouldSerializeisWebRTCEnpointRegistered() => __pbn__isWebRTCEnpointRegistered != null;
        public void ResetisWebRTCEnpointRegistered() => __pbn__isWebRTCEnpointRegistered = null;
        private bool? __pbn__isWebRTCEnpointRegistered;

        [global::ProtoBuf.ProtoMember(4)]
        [global::System.ComponentModel.DefaultValue("")]
        public string DeviceContact
        {
            get => __pbn__DeviceContact ?? "";
            set => __pbn__DeviceContact = value;
        }
        public bool ShouldSerializeDeviceContact() => __pbn__DeviceContact != null;
        public void ResetDeviceContact() => __pbn__DeviceContact = null;
        private string __pbn__DeviceContact;
    }
}
