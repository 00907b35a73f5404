/*
 * Holds one transcription result as a protobuf-net contract in which every field has a nullable or
 * reference backing field, so the message can tell a value that was never set from one set to its
 * default. Each getter falls back to 0, false or an empty string when its field is unset.
 * ShouldSerializeX reports presence, so protobuf-net writes only the fields that were set. ResetX
 * returns a field to the unset state.
 */
namespace MyPhone.Notifications
{
    /// <summary>
    /// The transcription result for one AudioInfo (same Id).
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class AudioTranscode : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Storage for fields that protobuf-net reads but this contract does not declare, kept so
        /// that they survive a read-and-write round trip; GetExtensionObject creates it on demand
        /// when createIfMissing is true.
        /// </summary>
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public int Id
        {
            // An unset Id reads as 0, so a caller that must know whether an Id arrived has to
            // check ShouldSerializeId rather than compare the value with 0.
            get => __pbn__Id ?? default;
            set => __pbn__Id = value;
        }
        public bool ShouldSerializeId() => __pbn__Id != null;
        public void ResetId() => __pbn__Id = null;
        private int? __pbn__Id;

        [global::ProtoBuf.ProtoMember(2)]
        public bool Success
        {
            // Success reads false both when it was sent as false and when it was never sent; only
            // ShouldSerializeSuccess separates the two.
            get => __pbn__Success ?? default;
            set => __pbn__Success = value;
        }
        public bool ShouldSerializeSuccess() => __pbn__Success != null;
        public void ResetSuccess() => __pbn__Success = null;
        private bool? __pbn__Success;

        [global::ProtoBuf.ProtoMember(3)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Transcription
        {
            // Assigning null through the setter has the same effect as ResetTranscription: the
            // getter then returns an empty string and the field is not written.
            get => __pbn__Transcription ?? "";
            set => __pbn__Transcription = value;
        }
        public bool ShouldSerializeTranscription() => __pbn__Transcription != null;
        public void ResetTranscription() => __pbn__Transcription = null;
        private string __pbn__Transcription;

        [global::ProtoBuf.ProtoMember(4)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Summary
        {
            get => __pbn__Summary ?? "";
            set => __pbn__Summary = value;
        }
        public bool ShouldSerializeSummary() => __pbn__Summary != null;
        public void ResetSummary() => __pbn__Summary = null;
        private string __pbn__Summary;

        [global::ProtoBuf.ProtoMember(5)]
        public int SentimentScore
        {
            // SentimentScore follows the same rule as Id: unset reads as 0, and an explicit 0 is
            // still written because the backing field is non-null.
            get => __pbn__SentimentScore ?? default;
            set => __pbn__SentimentScore = value;
        }
        public bool ShouldSerializeSentimentScore() => __pbn__SentimentScore != null;
        public void ResetSentimentScore() => __pbn__SentimentScore = null;
        private int? __pbn__SentimentScore;

        [global::ProtoBuf.ProtoMember(6)]
        [global::System.ComponentModel.DefaultValue("")]
        public string SentimentText
        {
            get => __pbn__SentimentText ?? "";
            set => __pbn__SentimentText = value;
        }
        public bool ShouldSerializeSentimentText() => __pbn__SentimentText != null;
        public void ResetSentimentText() => __pbn__SentimentText = null;
        private string __pbn__SentimentText;
    }
}
