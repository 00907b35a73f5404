/*
 * Pairs an update action with a repeated list of WebRtcInboundRule items in a protobuf-net
 * message. The list is created with the object and has no setter, so it is never null, and items
 * read from the wire are appended to it.
 */
namespace MyPhone.Notifications
{
    /// <summary>
    /// Changes the WebRTC inbound rules; items merge by Id like WebRtcInboundRules.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class RequestUpdateWebRtcInboundRules : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
        public ActionType Action
        {
            // With Action unset the getter reports NoUpdates and nothing is written for it.
            get => __pbn__Action ?? ActionType.NoUpdates;
            set => __pbn__Action = value;
        }
        public bool ShouldSerializeAction() => __pbn__Action != null;
        public void ResetAction() => __pbn__Action = null;
        private ActionType? __pbn__Action;

        [global::ProtoBuf.ProtoMember(2)]
        public global::System.Collections.Generic.List<WebRtcInboundRule> Items { get; } = new global::System.Collections.Generic.List<WebRtcInboundRule>();
    }
}
