/*
 * Carries six optional strings, each built the same way: a nullable backing field, a getter that
 * turns null into an empty string, and ShouldSerialize and Reset methods that protobuf-net uses to
 * decide whether to write the field. A value counts as present only once set, so an assigned empty
 * string is still written while an untouched field is skipped.
 */
namespace MyPhone.Notifications
{
    /// <summary>
    /// The greeting file set for each forwarding profile.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class ResponseGreetings : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Keeps unrecognized fields from the wire so they round-trip when the message is written
        /// back out.
        /// </summary>
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Default
        {
            get => __pbn__Default ?? "";
            set => __pbn__Default = value;
        }
        public bool ShouldSerializeDefault() => __pbn__Default != null;
        public void ResetDefault() => __pbn__Default = null;
        /// <summary>
        /// Null is the unset state; ResetDefault returns the field to it, and Default then reads as
        /// an empty string again.
        /// </summary>
        private string __pbn__Default;

        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Available
        {
            get => __pbn__Available ?? "";
            set => __pbn__Available = value;
        }
        public bool ShouldSerializeAvailable() => __pbn__Available != null;
        public void ResetAvailable() => __pbn__Available = null;
        private string __pbn__Available;

        [global::ProtoBuf.ProtoMember(3)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Away
        {
            get => __pbn__Away ?? "";
            set => __pbn__Away = value;
        }
        public bool ShouldSerializeAway() => __pbn__Away != null;
        public void ResetAway() => __pbn__Away = null;
        private string __pbn__Away;

        [global::ProtoBuf.ProtoMember(4)]
        [global::System.ComponentModel.DefaultValue("")]
        public string OutOfOffice
        {
            get => __pbn__OutOfOffice ?? "";
            set => __pbn__OutOfOffice = value;
        }
        public bool ShouldSerializeOutOfOffice() => __pbn__OutOfOffice != null;
        public void ResetOutOfOffice() => __pbn__OutOfOffice = null;
        private string __pbn__OutOfOffice;

        [global::ProtoBuf.ProtoMember(5)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Custom1
        {
            get => __pbn__Custom1 ?? "";
            set => __pbn__Custom1 = value;
        }
        public bool ShouldSerializeCustom1() => __pbn__Custom1 != null;
        public void ResetCustom1() => __pbn__Custom1 = null;
        private string __pbn__Custom1;

        [global::ProtoBuf.ProtoMember(6)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Custom2
        {
            get => __pbn__Custom2 ?? "";
            set => __pbn__Custom2 = value;
        }
        public bool ShouldSerializeCustom2() => __pbn__Custom2 != null;
        public void ResetCustom2() => __pbn__Custom2 = null;
        /// <summary>
        /// Custom2 is field 6; the tag numbers, not the property names, identify each value on the
        /// wire, so existing numbers must not be reassigned.
        /// </summary>
        private string __pbn__Custom2;
    }
}
