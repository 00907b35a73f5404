/*
 * Describes one step of a WebRTC call's SDP exchange as a protobuf-net message. Id and sdpType are
 * required plain properties and are always written, even when zero; every other field keeps a
 * nullable backing field and is written only after assignment. The strings read as empty when
 * unset and the integers as 0, so code reading ReplaceConnectionId or SipRejectCode must use the
 * ShouldSerialize methods to tell an absent value from a real 0.
 */
namespace MyPhone.Notifications
{
    /// <summary>
    /// Moves a WebRTC call to the next SDP state.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class RequestWebRTCChangeSDPState : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Required and without presence tracking, so a new instance sends Id 0 unless it is set.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public int Id { get; set; }

        /// <summary>
        /// Also required, so the enum's zero member is sent when nothing is assigned.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public WebRTCEndpointSDPState sdpType { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        [global::System.ComponentModel.DefaultValue("")]
        public string transactionId
        {
            get => __pbn__transactionId ?? "";
            set => __pbn__transactionId = value;
        }
        /// <summary>
        /// transactionId is optional; an unassigned value reads as an empty string and is left out.
        /// </summary>
        public bool ShouldSerializetransactionId() => __pbn__transactionId != null;
        public void ResettransactionId() => __pbn__transactionId = null;
        private string __pbn__transactionId;

        [global::ProtoBuf.ProtoMember(4)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Sdp
        {
            // Sdp holds the SDP text as a single string; nothing here parses or checks it.
            get => __pbn__Sdp ?? "";
            set => __pbn__Sdp = value;
        }
        public bool ShouldSerializeSdp() => __pbn__Sdp != null;
        public void ResetSdp() => __pbn__Sdp = null;
        private string __pbn__Sdp;

        [global::ProtoBuf.ProtoMember(5)]
        [global::System.ComponentModel.DefaultValue("")]
        public string DestinationNumber
        {
            get => __pbn__DestinationNumber ?? "";
            set => __pbn__DestinationNumber = value;
        }
        public bool ShouldSerializeDestinationNumber() => __pbn__DestinationNumber != null;
        public void ResetDestinationNumber() => __pbn__DestinationNumber = null;
        private string __pbn__DestinationNumber;

        [global::ProtoBuf.ProtoMember(6)]
        [global::System.ComponentModel.DefaultValue("")]
        public string CallerDisplayName
        {
            get => __pbn__CallerDisplayName ?? "";
            set => __pbn__CallerDisplayName = value;
        }
        public bool ShouldSerializeCallerDisplayName() => __pbn__CallerDisplayName != null;
        public void ResetCallerDisplayName() => __pbn__CallerDisplayName = null;
        private string __pbn__CallerDisplayName;

        [global::ProtoBuf.ProtoMember(7)]
        [global::System.ComponentModel.DefaultValue("")]
        public string CallerID
        {
            get => __pbn__CallerID ?? "";
            set => __pbn__CallerID = value;
        }
        public bool ShouldSerializeCallerID() => __pbn__CallerID != null;
        public void ResetCallerID() => __pbn__CallerID = null;
        private string __pbn__CallerID;

        [global::ProtoBuf.ProtoMember(8)]
        public int ReplaceConnectionId
        {
            // An unset ReplaceConnectionId reads as 0; ResetReplaceConnectionId returns it to that
            // unset state so it is omitted again.
            get => __pbn__ReplaceConnectionId ?? default;
            set => __pbn__ReplaceConnectionId = value;
        }
        public bool ShouldSerializeReplaceConnectionId() => __pbn__ReplaceConnectionId != null;
        public void ResetReplaceConnectionId() => __pbn__ReplaceConnectionId = null;
        private int? __pbn__ReplaceConnectionId;

        [global::ProtoBuf.ProtoMember(9)]
        public int SipRejectCode
        {
            // SipRejectCode behaves the same way: an explicit value is written, while an unset one
            // reads as 0 and is omitted.
            get => __pbn__SipRejectCode ?? default;
            set => __pbn__SipRejectCode = value;
        }
        public bool ShouldSerializeSipRejectCode() => __pbn__SipRejectCode != null;
        public void ResetSipRejectCode() => __pbn__SipRejectCode = null;
        private int? __pbn__SipRejectCode;
    }
}
