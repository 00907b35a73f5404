/*
 * Protobuf-net contracts for greeting messages. RequestGetGreetings has no declared fields at all,
 * so its meaning lies only in its type. Undeclared fields are still captured in its extension
 * store. RequestSetGreetings carries six optional strings in fields 1 to 6, each stored as a
 * nullable reference. Its getters return "" when unset, and its ShouldSerialize methods write only
 * the strings that were assigned. A sender can therefore update some greetings and leave others
 * off the wire.
 */
using ProtoBuf;
using System.ComponentModel;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContractAttribute()]
    public class RequestGetGreetings : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The extension store is the only state, so any field on the wire ends up here instead of
        /// being dropped.
        /// </summary>
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
    [global::ProtoBuf.ProtoContractAttribute()]
    public class RequestSetGreetings : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// Null means field 1 was not set; the getter returns "" so callers need no null check, but
        /// ShouldSerializeDefault shows whether a value was supplied.
        /// </summary>
        private string __pbn__Default;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = @"Default", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Default
        {
            get { return __pbn__Default ?? ""; }
            set { __pbn__Default = value; }
        }
        /// <summary>
        /// True even for an assigned "", so an explicit empty string is still written as field 1.
        /// </summary>
        public bool ShouldSerializeDefault() => __pbn__Default != null;
        public void ResetDefault() => __pbn__Default = null;
        /// <summary>
        /// Field 2, with the same null-versus-"" rule as Default.
        /// </summary>
        private string __pbn__Available;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = @"Available", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Available
        {
            get { return __pbn__Available ?? ""; }
            set { __pbn__Available = value; }
        }
        public bool ShouldSerializeAvailable() => __pbn__Available != null;
        public void ResetAvailable() => __pbn__Available = null;
        /// <summary>
        /// Field 3; it is left off the wire until assigned and can be cleared again with ResetAway.
        /// </summary>
        private string __pbn__Away;
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name = @"Away", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Away
        {
            get { return __pbn__Away ?? ""; }
            set { __pbn__Away = value; }
        }
        public bool ShouldSerializeAway() => __pbn__Away != null;
        public void ResetAway() => __pbn__Away = null;
        /// <summary>
        /// Field 4, same presence handling.
        /// </summary>
        private string __pbn__OutOfOffice;
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name = @"OutOfOffice", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string OutOfOffice
        {
            get { return __pbn__OutOfOffice ?? ""; }
            set { __pbn__OutOfOffice = value; }
        }
        public bool ShouldSerializeOutOfOffice() => __pbn__OutOfOffice != null;
        public void ResetOutOfOffice() => __pbn__OutOfOffice = null;
        /// <summary>
        /// Fields 5 and 6 follow the same pattern; renumbering any of them would break messages
        /// already exchanged with peers.
        /// </summary>
        private string __pbn__Custom1;
        [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name = @"Custom1", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Custom1
        {
            get { return __pbn__Custom1 ?? ""; }
            set { __pbn__Custom1 = value; }
        }
        public bool ShouldSerializeCustom1() => __pbn__Custom1 != null;
        public void ResetCustom1() => __pbn__Custom1 = null;
        private string __pbn__Custom2;
        [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name = @"Custom2", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Custom2
        {
            get { return __pbn__Custom2 ?? ""; }
            set { __pbn__Custom2 = value; }
        }
        public bool ShouldSerializeCustom2() => __pbn__Custom2 != null;
        public void ResetCustom2() => __pbn__Custom2 = null;
    }
}
