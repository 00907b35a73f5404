/*
 * Protobuf-net message with three optional ints: a conversation id, a count and a starting id,
 * under tags 1 to 3. Attributes here are written with full global:: names. ProtoMember and
 * ProtoMemberAttribute name the same attribute type, so every member is mapped the same way as in
 * the sibling messages.
 */
using ProtoBuf;

#pragma warning disable CS1591, CS0612, CS3021, IDE1006

namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public class RequestGetQMLastMessages : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        [global::ProtoBuf.ProtoMember(1)]
        public int IdConversation
        {
            get => __pbn__IdConversation.GetValueOrDefault();
            set => __pbn__IdConversation = value;
        }
        /// <summary>
        /// Like the other ShouldSerialize methods here, it is found by name: protobuf-net calls it
        /// before writing IdConversation.
        /// </summary>
        public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;
        public void ResetIdConversation() => __pbn__IdConversation = null;
        private int? __pbn__IdConversation;

        [global::ProtoBuf.ProtoMemberAttribute(2)]
        public int Count
        {
            // An unset Count reads 0, exactly like an explicit 0. The wire shows the difference:
            // tag 2 is present only after assignment.
            get => __pbn__Count.GetValueOrDefault();
            set => __pbn__Count = value;
        }

        public bool ShouldSerializeCount() => __pbn__Count != null;
        public void ResetCount() => __pbn__Count = null;
        private int? __pbn__Count;

        [global::ProtoBuf.ProtoMemberAttribute(3)]
        public int StartFromId
        {
            // Independent of Count. Each of the three ints can be sent or left out on its own.
            get => __pbn__StartFromId.GetValueOrDefault();
            set => __pbn__StartFromId = value;
        }

        public bool ShouldSerializeStartFromId() => __pbn__StartFromId != null;
        public void ResetStartFromId() => __pbn__StartFromId = null;
        private int? __pbn__StartFromId;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
