/*
 * Protocol Buffers message, mapped with protobuf-net, for one recording with caller and callee
 * details and a language. Each field keeps a nullable backing value so the serializer can tell
 * unset from set. The getter returns 0 or an empty string when the field is unset. ShouldSerialize
 * reports whether to write the field, and Reset returns it to unset. Unknown fields read from the
 * wire are kept in the extension data, so they survive a round trip.
 */
namespace MyPhone.Notifications
{
    /// <summary>
    /// One recording sent for transcription.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class AudioInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Holds fields that aren't mapped to members; it is created on demand only when
        /// createIfMissing is true.
        /// </summary>
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// The number in ProtoMember is the field's wire tag. Renumbering breaks reading data
        /// written with the old tags.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public int Id
        {
            // Reading never gives null, but only an explicit set, even to 0, makes Id serialize.
            get => __pbn__Id ?? default;
            set => __pbn__Id = value;
        }
        public bool ShouldSerializeId() => __pbn__Id != null;
        public void ResetId() => __pbn__Id = null;
        private int? __pbn__Id;

        /// <summary>
        /// DefaultValue matches the getter's fallback. An explicitly set empty string is still
        /// written, because ShouldSerializeFile checks the backing field and not its value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        public string File
        {
            get => __pbn__File ?? "";
            // Setting null returns the field to unset, the same as ResetFile.
            set => __pbn__File = value;
        }
        public bool ShouldSerializeFile() => __pbn__File != null;
        public void ResetFile() => __pbn__File = null;
        private string __pbn__File;

        [global::ProtoBuf.ProtoMember(3)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Type
        {
            get => __pbn__Type ?? "";
            set => __pbn__Type = value;
        }
        public bool ShouldSerializeType() => __pbn__Type != null;
        public void ResetType() => __pbn__Type = null;
        private string __pbn__Type;

        /// <summary>
        /// The caller and callee fields follow the same rules as File: empty when unset, written
        /// only when set, and null resets them.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4)]
        [global::System.ComponentModel.DefaultValue("")]
        public string CallerNumber
        {
            get => __pbn__CallerNumber ?? "";
            set => __pbn__CallerNumber = value;
        }
        public bool ShouldSerializeCallerNumber() => __pbn__CallerNumber != null;
        public void ResetCallerNumber() => __pbn__CallerNumber = null;
        private string __pbn__CallerNumber;

        [global::ProtoBuf.ProtoMember(5)]
        [global::System.ComponentModel.DefaultValue("")]
        public string CallerName
        {
            get => __pbn__CallerName ?? "";
            set => __pbn__CallerName = value;
        }
        public bool ShouldSerializeCallerName() => __pbn__CallerName != null;
        public void ResetCallerName() => __pbn__CallerName = null;
        private string __pbn__CallerName;

        [global::ProtoBuf.ProtoMember(6)]
        [global::System.ComponentModel.DefaultValue("")]
        public string CalleeNumber
        {
            get => __pbn__CalleeNumber ?? "";
            set => __pbn__CalleeNumber = value;
        }
        public bool ShouldSerializeCalleeNumber() => __pbn__CalleeNumber != null;
        public void ResetCalleeNumber() => __pbn__CalleeNumber = null;
        private string __pbn__CalleeNumber;

        [global::ProtoBuf.ProtoMember(7)]
        [global::System.ComponentModel.DefaultValue("")]
        public string CalleeName
        {
            get => __pbn__CalleeName ?? "";
            set => __pbn__CalleeName = value;
        }
        public bool ShouldSerializeCalleeName() => __pbn__CalleeName != null;
        public void ResetCalleeName() => __pbn__CalleeName = null;
        private string __pbn__CalleeName;

        /// <summary>
        /// Language follows the same rules, and the code places no limit on its content.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Language
        {
            get => __pbn__Language ?? "";
            set => __pbn__Language = value;
        }
        public bool ShouldSerializeLanguage() => __pbn__Language != null;
        public void ResetLanguage() => __pbn__Language = null;
        private string __pbn__Language;
    }
}
