/*
 * Protobuf-net message with a single optional conversation id under tag 1, plus storage for
 * unknown fields.
 */
using ProtoBuf;

namespace MyPhone.Notifications
{
    [ProtoContract()]
    public class RequestAgentTakesOverChat : IExtensible
    {
        private IExtension __pbn__extensionData;

        [ProtoMember(1)]
        public int IdConversation
        {
            get => __pbn__IdConversation.GetValueOrDefault();
            set => __pbn__IdConversation = value;
        }

        /// <summary>
        /// True only after the setter has run. After ResetIdConversation, nothing is written and
        /// the getter reads 0.
        /// </summary>
        public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;
        public void ResetIdConversation() => __pbn__IdConversation = null;
        private int? __pbn__IdConversation;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
}
