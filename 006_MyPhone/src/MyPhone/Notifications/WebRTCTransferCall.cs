/*
 * Carries a transfer request: the required Id of the call, plus an optional Destination string and
 * ToCallId, each sent only once assigned.
 */
namespace MyPhone.Notifications
{
    /// <summary>
    /// Transfers a WebRTC call.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class WebRTCTransferCall : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Id is required, so it is written even when it is 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public int Id { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Destination
        {
            get => __pbn__Destination ?? "";
            set => __pbn__Destination = value;
        }
        public bool ShouldSerializeDestination() => __pbn__Destination != null;
        public void ResetDestination() => __pbn__Destination = null;
        private string __pbn__Destination;

        [global::ProtoBuf.ProtoMember(3)]
        public int ToCallId
        {
            get => __pbn__ToCallId ?? default;
            set => __pbn__ToCallId = value;
        }
        public bool ShouldSerializeToCallId() => __pbn__ToCallId != null;
        public void ResetToCallId() => __pbn__ToCallId = null;
        /// <summary>
        /// Null marks ToCallId unset; it then reads as 0 and is not sent, so a receiver can tell it
        /// from an explicit 0 only by whether the field is present.
        /// </summary>
        private int? __pbn__ToCallId;
    }
}
