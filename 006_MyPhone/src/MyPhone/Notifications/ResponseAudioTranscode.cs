/*
 * Carries a list of AudioTranscode results as protobuf field 1; the list exists from construction
 * and has no setter, so deserialization and callers add to it, and an empty list writes nothing.
 */
namespace MyPhone.Notifications
{
    /// <summary>
    /// Reply to RequestAudioTranscode.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class ResponseAudioTranscode : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public global::System.Collections.Generic.List<AudioTranscode> TranscodingResults { get; } = new global::System.Collections.Generic.List<AudioTranscode>();
    }
}
