/*
 * Asks for registration or unregistration as a protobuf-net message with one required flag and one
 * optional flag.
 */
namespace MyPhone.Notifications
{
    /// <summary>
    /// Registers (or unregisters) this client as the user's WebRTC endpoint.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class RequestRegisterWebRTCEndpoint : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Marked required and without presence tracking, so Register is always written, and false
        /// is sent rather than omitted.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public bool Register { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public bool NeedsRegistration
        {
            // NeedsRegistration, by contrast, is omitted unless assigned, and reads false in
            // either case.
            get => __pbn__NeedsRegistration ?? default;
            set => __pbn__NeedsRegistration = value;
        }
        public bool ShouldSerializeNeedsRegistration() => __pbn__NeedsRegistration != null;
        public void ResetNeedsRegistration() => __pbn__NeedsRegistration = null;
        private bool? __pbn__NeedsRegistration;
    }
}
