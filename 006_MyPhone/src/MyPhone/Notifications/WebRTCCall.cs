/*
 * Describes one call: an action with a fallback, a required Id and SDP state, then optional party
 * details, transaction and SIP dialog identifiers, the SDP text and a hold state. Required members
 * are plain properties that are always written; every optional one keeps a nullable backing field,
 * reads a fallback when unset and is written only after assignment, and its Reset method returns
 * it to unset.
 */
namespace MyPhone.Notifications
{
    /// <summary>
    /// One call on the WebRTC endpoint; keyed by Id.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class WebRTCCall : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// When Action was never set, the getter gives ActionType.NoUpdates and
        /// ShouldSerializeAction returns false, so the field is omitted and a reader of this type
        /// sees the same fallback.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
        public ActionType Action
        {
            get => __pbn__Action ?? ActionType.NoUpdates;
            set => __pbn__Action = value;
        }
        public bool ShouldSerializeAction() => __pbn__Action != null;
        public void ResetAction() => __pbn__Action = null;
        private ActionType? __pbn__Action;

        /// <summary>
        /// Id and sdpType are IsRequired, so they are written even at their default values and have
        /// no unset state or Reset method.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public int Id { get; set; }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true)]
        public WebRTCEndpointSDPState sdpType { get; set; }

        [global::ProtoBuf.ProtoMember(4)]
        [global::System.ComponentModel.DefaultValue("")]
        public string OtherPartyDisplayname
        {
            get => __pbn__OtherPartyDisplayname ?? "";
            set => __pbn__OtherPartyDisplayname = value;
        }
        public bool ShouldSerializeOtherPartyDisplayname() => __pbn__OtherPartyDisplayname != null;
        public void ResetOtherPartyDisplayname() => __pbn__OtherPartyDisplayname = null;
        private string __pbn__OtherPartyDisplayname;

        [global::ProtoBuf.ProtoMember(5)]
        [global::System.ComponentModel.DefaultValue("")]
        public string OtherPartyNumber
        {
            get => __pbn__OtherPartyNumber ?? "";
            set => __pbn__OtherPartyNumber = value;
        }
        public bool ShouldSerializeOtherPartyNumber() => __pbn__OtherPartyNumber != null;
        public void ResetOtherPartyNumber() => __pbn__OtherPartyNumber = null;
        private string __pbn__OtherPartyNumber;

        [global::ProtoBuf.ProtoMember(6)]
        [global::System.ComponentModel.DefaultValue("")]
        public string transactionId
        {
            get => __pbn__transactionId ?? "";
            set => __pbn__transactionId = value;
        }
        /// <summary>
        /// ShouldSerializetransactionId and ResettransactionId must match the member name exactly,
        /// lower-case t included, because protobuf-net finds these methods by that name.
        /// </summary>
        public bool ShouldSerializetransactionId() => __pbn__transactionId != null;
        public void ResettransactionId() => __pbn__transactionId = null;
        private string __pbn__transactionId;

        [global::ProtoBuf.ProtoMember(7)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Sdp
        {
            get => __pbn__Sdp ?? "";
            set => __pbn__Sdp = value;
        }
        public bool ShouldSerializeSdp() => __pbn__Sdp != null;
        public void ResetSdp() => __pbn__Sdp = null;
        /// <summary>
        /// Unset and assigned-empty both read as an empty string here; only ShouldSerializeSdp
        /// tells them apart.
        /// </summary>
        private string __pbn__Sdp;

        [global::ProtoBuf.ProtoMember(8)]
        [global::System.ComponentModel.DefaultValue("")]
        public string SIPDialogID
        {
            get => __pbn__SIPDialogID ?? "";
            set => __pbn__SIPDialogID = value;
        }
        public bool ShouldSerializeSIPDialogID() => __pbn__SIPDialogID != null;
        public void ResetSIPDialogID() => __pbn__SIPDialogID = null;
        private string __pbn__SIPDialogID;

        /// <summary>
        /// holdState carries no DefaultValue, so an unset value reads as the enum's zero value
        /// while still being left off the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9)]
        public WebRTCHoldState holdState
        {
            get => __pbn__holdState ?? default;
            set => __pbn__holdState = value;
        }
        public bool ShouldSerializeholdState() => __pbn__holdState != null;
        public void ResetholdState() => __pbn__holdState = null;
        private WebRTCHoldState? __pbn__holdState;
    }
}
