/*
 * Protobuf-net request/response pair for the server's time. The request declares no fields. The
 * response carries two DateTime values for arrival and departure at the server, plus two int
 * millisecond fields. The int fields use nullable backing with ShouldSerialize helpers, while the
 * DateTime fields are plain auto-properties.
 */
using ProtoBuf;
using System;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContractAttribute()]
    public class RequestServerTime : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
    [global::ProtoBuf.ProtoContractAttribute()]
    public class ResponseServerTime : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// No nullable backing or ShouldSerialize method, so an unset value is simply DateTime's
        /// default and cannot be told apart from a value that was actually sent.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = @"ArrivedAtServerLocalUTCtime")]
        public DateTime ArrivedAtServerLocalUTCtime { get; set; }

        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = @"SentAtServerLocalUTCtime")]
        public DateTime SentAtServerLocalUTCtime { get; set; }
        /// <summary>
        /// Fields 3 and 4 are separate optional ints; nothing in this class links them to the
        /// DateTime fields or checks their range. Unset reads as 0 and is not written.
        /// </summary>
        private int? __pbn__ArrivedAtMSecs;
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name = @"ArrivedAtMSecs")]
        public int ArrivedAtMSecs
        {
            get { return __pbn__ArrivedAtMSecs ?? default(int); }
            set { __pbn__ArrivedAtMSecs = value; }
        }
        public bool ShouldSerializeArrivedAtMSecs() => __pbn__ArrivedAtMSecs != null;
        public void ResetArrivedAtMSecs() => __pbn__ArrivedAtMSecs = null;
        private int? __pbn__SentAtMSecs;
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name = @"SentAtMSecs")]
        public int SentAtMSecs
        {
            get { return __pbn__SentAtMSecs ?? default(int); }
            set { __pbn__SentAtMSecs = value; }
        }
        public bool ShouldSerializeSentAtMSecs() => __pbn__SentAtMSecs != null;
        public void ResetSentAtMSecs() => __pbn__SentAtMSecs = null;
    }
}
