/*
 * A protobuf-net message reporting an error as a text, a code, a severity and attached data,
 * fields 1 to 4. Each value sits in a nullable backing field, so the serializer writes only what
 * was set, while the getters return "" or 0 for unset values.
 */
using System.ComponentModel;
using ProtoBuf;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContractAttribute()]
    public class RequestWebMeetingError : global::ProtoBuf.IExtensible
    {
        private string __pbn__ErrorMessage;
        [global::ProtoBuf.ProtoMemberAttribute(1)]
        [global::System.ComponentModel.DefaultValueAttribute("")]
        public string ErrorMessage
        {
            get { return __pbn__ErrorMessage ?? ""; }
            set { __pbn__ErrorMessage = value; }
        }
        public bool ShouldSerializeErrorMessage() { return __pbn__ErrorMessage != null; }
        public void ResetErrorMessage() { __pbn__ErrorMessage = null; }

        /// <summary>
        /// Setting ErrorCode to 0 stores 0, not null, so ShouldSerializeErrorCode returns true and
        /// field 2 is written with value 0; after that only ResetErrorCode drops it from the
        /// output, and the getter alone cannot tell the two cases apart.
        /// </summary>
        private int? __pbn__ErrorCode;
        [global::ProtoBuf.ProtoMemberAttribute(2)]
        public int ErrorCode
        {
            get { return __pbn__ErrorCode ?? default(int); }
            set { __pbn__ErrorCode = value; }
        }
        public bool ShouldSerializeErrorCode() { return __pbn__ErrorCode != null; }
        public void ResetErrorCode() { __pbn__ErrorCode = null; }

        private int? __pbn__Severity;
        [global::ProtoBuf.ProtoMemberAttribute(3)]
        public int Severity
        {
            get { return __pbn__Severity ?? default(int); }
            set { __pbn__Severity = value; }
        }
        public bool ShouldSerializeSeverity() { return __pbn__Severity != null; }
        public void ResetSeverity() { __pbn__Severity = null; }

        private string __pbn__AttachedData;
        [global::ProtoBuf.ProtoMemberAttribute(4)]
        [global::System.ComponentModel.DefaultValueAttribute("")]
        public string AttachedData
        {
            get { return __pbn__AttachedData ?? ""; }
            set { __pbn__AttachedData = value; }
        }
        public bool ShouldSerializeAttachedData() { return __pbn__AttachedData != null; }
        public void ResetAttachedData() { __pbn__AttachedData = null; }

        /// <summary>
        /// Holds incoming fields with numbers this contract does not declare; the store is created
        /// only when asked for with createIfMissing true.
        /// </summary>
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
