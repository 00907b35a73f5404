/*
 * Wraps a repeated AudioInfo field in a protobuf-net message; the list exists from construction
 * and has no setter, so callers add to it, it is never null, and entries read from the wire are
 * appended to it.
 */
namespace MyPhone.Notifications
{
    /// <summary>
    /// Asks the server to transcribe the given recordings.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class RequestAudioTranscode : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public global::System.Collections.Generic.List<AudioInfo> AudioFiles { get; } = new global::System.Collections.Generic.List<AudioInfo>();
    }
}
