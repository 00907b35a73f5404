/*
 * Response with a success flag, a message and a connection id, as protobuf-net fields 1 to 3. Each
 * field keeps a nullable backing field, so "not set" can be told from "false", "" or 0. The
 * getters hide null behind those defaults, and the ShouldSerialize and Reset pairs expose and
 * clear presence. Unknown fields are kept in the extension object.
 */
using ProtoBuf;
using System.ComponentModel;

namespace MyPhone.Notifications
{
    [ProtoContract]
    public class ResponseCallControl : IExtensible
    {
        private bool? _Success;

        [ProtoMember(1, IsRequired = false)]
        public bool Success
        {
            // An absent flag reads false, the same as an explicit false. ShouldSerializeSuccess
            // tells whether the field was set at all.
            get { return _Success ?? default(bool); }
            set { _Success = value; }
        }

        public bool ShouldSerializeSuccess()
        {
            return _Success.HasValue;
        }

        public void ResetSuccess()
        {
            _Success = null;
        }

        private string _Message;

        [DefaultValue("")]
        [ProtoMember(2, IsRequired = false)]
        public string Message
        {
            get { return _Message ?? ""; }
            set { _Message = value; }
        }

        public bool ShouldSerializeMessage()
        {
            return _Message != null;
        }

        public void ResetMessage()
        {
            _Message = null;
        }

        private int? _LocalConnectionId;

        [ProtoMember(3, IsRequired = false)]
        public int LocalConnectionId
        {
            // An unset id reads 0, and only ShouldSerializeLocalConnectionId shows whether a value
            // was present.
            get { return _LocalConnectionId ?? default(int); }
            set { _LocalConnectionId = value; }
        }

        public bool ShouldSerializeLocalConnectionId()
        {
            return _LocalConnectionId.HasValue;
        }

        public void ResetLocalConnectionId()
        {
            _LocalConnectionId = null;
        }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
