/*
 * Request with a voice-mail id and a heard flag, as fields 1 and 2. Both use nullable backing
 * fields, so an unset value differs from 0 or false. The ShouldSerialize and Reset pairs expose
 * and clear that presence, and unknown fields are kept in the extension object.
 */
using ProtoBuf;

namespace MyPhone.Notifications
{
    [ProtoContract]
    public class RequestSetVoiceMailHeard : IExtensible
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

        /// <summary>
        /// Assigning false is recorded as set and written. Leaving the field unset omits it, though
        /// the getter reads false in both cases.
        /// </summary>
        private bool? _IsHeard;

        [ProtoMember(2, IsRequired = false)]
        public bool IsHeard
        {
            get { return _IsHeard ?? default(bool); }
            set { _IsHeard = value; }
        }

        public bool ShouldSerializeIsHeard()
        {
            return _IsHeard.HasValue;
        }

        public void ResetIsHeard()
        {
            _IsHeard = null;
        }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
