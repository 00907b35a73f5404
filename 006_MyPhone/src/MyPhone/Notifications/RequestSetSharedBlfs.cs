/*
 * Carries the shared BLF setting as one opaque string in a protobuf-net message; nothing here
 * interprets its format. The getter returns an empty string when unset, and
 * ShouldSerializeSharedBlfs keeps an unassigned value out of the output while an assigned empty
 * string is still written.
 */
namespace MyPhone.Notifications
{
    /// <summary>
    /// Stores the user's shared BLF configuration.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class RequestSetSharedBlfs : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue("")]
        public string SharedBlfs
        {
            get => __pbn__SharedBlfs ?? "";
            set => __pbn__SharedBlfs = value;
        }
        public bool ShouldSerializeSharedBlfs() => __pbn__SharedBlfs != null;
        public void ResetSharedBlfs() => __pbn__SharedBlfs = null;
        private string __pbn__SharedBlfs;
    }
}
