/*
 * Names a phone number, with an optional description, as a protobuf-net message. Both strings keep
 * a nullable backing field: the getter returns an empty string when unset, while ShouldSerialize
 * reports whether the field was assigned, so an unset field is omitted from the output.
 */
namespace MyPhone.Notifications
{
    /// <summary>
    /// Puts a number on the block list.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class RequestBlockPhoneNumber : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Number
        {
            get => __pbn__Number ?? "";
            set => __pbn__Number = value;
        }
        /// <summary>
        /// An assigned empty string counts as present and is written, unlike a field never set or
        /// cleared by ResetNumber.
        /// </summary>
        public bool ShouldSerializeNumber() => __pbn__Number != null;
        public void ResetNumber() => __pbn__Number = null;
        private string __pbn__Number;

        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Description
        {
            get => __pbn__Description ?? "";
            set => __pbn__Description = value;
        }
        public bool ShouldSerializeDescription() => __pbn__Description != null;
        public void ResetDescription() => __pbn__Description = null;
        private string __pbn__Description;
    }
}
