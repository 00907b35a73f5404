/*
 * A protobuf-net message holding two repeated string lists and an optional session id, read and
 * written as field numbers 1 to 3. Fields the contract does not declare are kept in the extension
 * store, so reading a message and writing it back keeps them.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContractAttribute()]
    public class RequestPutWebMeetingReports : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Getter-only and created empty, so each field 1 entry read from the wire is appended
        /// here; an empty list writes nothing.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1)]
        public List<string> Statistics { get; } = new List<string>();

        [global::ProtoBuf.ProtoMemberAttribute(2)]
        public List<string> Reports { get; } = new List<string>();

        private string __pbn__SessionId;
        [global::ProtoBuf.ProtoMemberAttribute(3)]
        [global::System.ComponentModel.DefaultValueAttribute("")]
        public string SessionId
        {
            get { return __pbn__SessionId ?? ""; }
            set { __pbn__SessionId = value; }
        }
        public bool ShouldSerializeSessionId() { return __pbn__SessionId != null; }
        public void ResetSessionId() { __pbn__SessionId = null; }

        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
