/*
 * Protobuf-net request/response pair for a connection's access rights. The request carries a
 * single local connection id, and the response carries a single integer of connection
 * capabilities. In both, a nullable backing field lets ShouldSerialize report whether the value
 * was set, while the getter returns 0 when it was not.
 */
using ProtoBuf;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContractAttribute()]
    public class RequestConnectionAccessRights : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// Null until assigned; ResetLocalConnectionId puts it back to null so field 1 is dropped
        /// from the next write.
        /// </summary>
        private int? __pbn__LocalConnectionId;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = @"LocalConnectionId")]
        public int LocalConnectionId
        {
            get { return __pbn__LocalConnectionId ?? default(int); }
            set { __pbn__LocalConnectionId = value; }
        }
        public bool ShouldSerializeLocalConnectionId() => __pbn__LocalConnectionId != null;
        public void ResetLocalConnectionId() => __pbn__LocalConnectionId = null;
    }
    [global::ProtoBuf.ProtoContractAttribute()]
    public class ResponseConnectionAccessRights : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// Stored and sent as a plain int; the code here attaches no meaning to its bits. An unset
        /// value reads as 0 but is not written.
        /// </summary>
        private int? __pbn__ConnectionCapabilities;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = @"ConnectionCapabilities")]
        public int ConnectionCapabilities
        {
            get { return __pbn__ConnectionCapabilities ?? default(int); }
            set { __pbn__ConnectionCapabilities = value; }
        }
        public bool ShouldSerializeConnectionCapabilities() => __pbn__ConnectionCapabilities != null;
        public void ResetConnectionCapabilities() => __pbn__ConnectionCapabilities = null;
    }
}
