/*
 * Protobuf-net request that sets a queue status for an agent: queue id in field 1, agent id in
 * field 2 and a boolean new status in field 3. Each field has nullable backing, so the
 * ShouldSerialize methods write only what was assigned; unset values read as 0 or false.
 */
using ProtoBuf;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContractAttribute()]
    public class RequestSetQueueStatus : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// Null until set; an unset QueueId reads as 0 and is omitted from the message.
        /// </summary>
        private int? __pbn__QueueId;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = @"QueueId")]
        public int QueueId
        {
            get { return __pbn__QueueId ?? default(int); }
            set { __pbn__QueueId = value; }
        }
        public bool ShouldSerializeQueueId() => __pbn__QueueId != null;
        public void ResetQueueId() => __pbn__QueueId = null;
        private int? __pbn__AgentId;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = @"AgentId")]
        public int AgentId
        {
            get { return __pbn__AgentId ?? default(int); }
            set { __pbn__AgentId = value; }
        }
        public bool ShouldSerializeAgentId() => __pbn__AgentId != null;
        public void ResetAgentId() => __pbn__AgentId = null;
        /// <summary>
        /// Because the getter folds unset into false, senders must assign NewQueueStatus explicitly
        /// for a false value to go on the wire.
        /// </summary>
        private bool? __pbn__NewQueueStatus;
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name = @"NewQueueStatus")]
        public bool NewQueueStatus
        {
            get { return __pbn__NewQueueStatus ?? default(bool); }
            set { __pbn__NewQueueStatus = value; }
        }
        public bool ShouldSerializeNewQueueStatus() => __pbn__NewQueueStatus != null;
        public void ResetNewQueueStatus() => __pbn__NewQueueStatus = null;
    }
}
