using ProtoBuf;

namespace MyPhone.Notifications
{
    /// <summary>
    /// Asks for one connection to be auto-answered, identified by LocalConnectionId.
    /// </summary>
    [ProtoContract]
    public class RequestAutoAnswerConnection : IExtensible
    {
        private int? _LocalConnectionId;

        [ProtoMember(1, IsRequired = false)]
        public int LocalConnectionId
        {
            // Reads 0 when unset. Presence is only visible through
            // ShouldSerializeLocalConnectionId.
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

        /// <summary>
        /// Unknown fields are kept so a round trip does not drop them.
        /// </summary>
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
