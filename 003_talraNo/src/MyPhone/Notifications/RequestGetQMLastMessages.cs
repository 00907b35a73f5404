/*
 * Pages through the last messages of one conversation using IdConversation, Count and StartFromId.
 * The tag numbers differ from RequestGetMyLastMessages: here IdConversation is 1, Count 2 and
 * StartFromId 3. The two classes are therefore not interchangeable on the wire.
 */
using ProtoBuf;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public class RequestGetQMLastMessages : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Unset reads 0 and is omitted. Only ShouldSerializeIdConversation distinguishes that from
        /// a real id of 0.
        /// </summary>
        private int? __pbn__IdConversation;
        [global::ProtoBuf.ProtoMember(1)]
        public int IdConversation
        {
            get => __pbn__IdConversation ?? default;
            set => __pbn__IdConversation = value;
        }
        public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;
        public void ResetIdConversation() => __pbn__IdConversation = null;

        private int? __pbn__Count;
        [global::ProtoBuf.ProtoMember(2)]
        public int Count
        {
            get => __pbn__Count ?? default;
            set => __pbn__Count = value;
        }
        public bool ShouldSerializeCount() => __pbn__Count != null;
        public void ResetCount() => __pbn__Count = null;

        private int? __pbn__StartFromId;
        [global::ProtoBuf.ProtoMember(3)]
        public int StartFromId
        {
            get => __pbn__StartFromId ?? default;
            set => __pbn__StartFromId = value;
        }
        public bool ShouldSerializeStartFromId() => __pbn__StartFromId != null;
        public void ResetStartFromId() => __pbn__StartFromId = null;

    }

}
