/*
 * Request to delete voice mail, carrying one optional id as field 1 and an id array as field 2.
 * Only the single id tracks presence through its nullable backing field. A null array writes
 * nothing, and unknown fields are kept in the extension object.
 */
using ProtoBuf;

namespace MyPhone.Notifications
{
    [ProtoContract]
    public class RequestDeleteVoiceMail : IExtensible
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

        [ProtoMember(2, Name = "Ids", IsRequired = false)]
        public int[] Ids { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
