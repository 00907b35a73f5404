/*
 * Request carrying one optional voice-mail id in field 1. The nullable backing field lets
 * ShouldSerializeId skip an id that was never set, and the getter reads 0 in the meantime. Unknown
 * fields are kept in the extension object.
 */
using ProtoBuf;

namespace MyPhone.Notifications
{
    [ProtoContract]
    public class RequestPlayVoiceMail : IExtensible
    {
        private int? _Id;

        [ProtoMember(1, IsRequired = false)]
        public int Id
        {
            get { return _Id ?? default(int); }
            set { _Id = value; }
        }

        public bool ShouldSerializeId()
        {
            return _Id.HasValue;
        }

        public void ResetId()
        {
            _Id = null;
        }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
