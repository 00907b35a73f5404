/*
 * Request carrying a connection id, a local flag, a destination string and a voice-mail flag as
 * protobuf-net fields 1 to 4. Each value lives in a nullable backing field, so the class can tell
 * "never set" from "set to 0, false or empty". Getters hide null behind those defaults, and the
 * ShouldSerialize and Reset pairs expose and clear presence. Fields the contract does not know are
 * kept in the extension object for a later write.
 */
using ProtoBuf;
using System.ComponentModel;

namespace MyPhone.Notifications
{
    [ProtoContract]
    public class RequestDivertCall : IExtensible
    {
        private int? _LocalConnectionId;

        [ProtoMember(1, IsRequired = false)]
        public int LocalConnectionId
        {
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

        private bool? _IsLocal;

        [ProtoMember(2, IsRequired = false)]
        public bool IsLocal
        {
            get { return _IsLocal ?? default(bool); }
            set { _IsLocal = value; }
        }

        public bool ShouldSerializeIsLocal()
        {
            return _IsLocal.HasValue;
        }

        public void ResetIsLocal()
        {
            _IsLocal = null;
        }

        private string _Destination;

        [DefaultValue("")]
        [ProtoMember(3, IsRequired = false)]
        public string Destination
        {
            // Assigning null through the setter returns the field to unset, just as
            // ResetDestination does. Assigning "" keeps it set, so an empty string is written.
            get { return _Destination ?? ""; }
            set { _Destination = value; }
        }

        public bool ShouldSerializeDestination()
        {
            return _Destination != null;
        }

        public void ResetDestination()
        {
            _Destination = null;
        }

        private bool? _Vmail;

        [ProtoMember(4, Name = "vmail", IsRequired = false)]
        public bool Vmail
        {
            get { return _Vmail ?? default(bool); }
            set { _Vmail = value; }
        }

        public bool ShouldSerializeVmail()
        {
            return _Vmail.HasValue;
        }

        public void ResetVmail()
        {
            _Vmail = null;
        }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
