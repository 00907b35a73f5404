/*
 * Reports whether an SDP state change succeeded, with an optional message and call id; Success is
 * always written, while the other two are sent only once assigned.
 */
namespace MyPhone.Notifications
{
    /// <summary>
    /// Reply to RequestWebRTCChangeSDPState.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class ResponseWebRTCChangeSDPState : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// IsRequired makes protobuf-net write Success even when it is false, so a failure still
        /// appears on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public bool Success { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Message
        {
            get => __pbn__Message ?? "";
            set => __pbn__Message = value;
        }
        public bool ShouldSerializeMessage() => __pbn__Message != null;
        public void ResetMessage() => __pbn__Message = null;
        private string __pbn__Message;

        [global::ProtoBuf.ProtoMember(3)]
        public int CallId
        {
            get => __pbn__CallId ?? default;
            set => __pbn__CallId = value;
        }
        public bool ShouldSerializeCallId() => __pbn__CallId != null;
        public void ResetCallId() => __pbn__CallId = null;
        /// <summary>
        /// An unset CallId reads as 0 yet is skipped when writing, which keeps it distinct from an
        /// explicit 0 that is sent.
        /// </summary>
        private int? __pbn__CallId;
    }
}
