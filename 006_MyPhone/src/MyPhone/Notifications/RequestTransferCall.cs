/*
 * Request with a connection id, a local flag, a destination and a call-screening string, as
 * protobuf-net fields 1 to 4. Each value sits in a nullable backing field, so "never set" can be
 * told from "set to 0, false or empty". The getters hide null behind those defaults, and the
 * ShouldSerialize and Reset pairs expose and clear presence. Fields the contract does not
 * recognise are held by the extension object.
 */
using ProtoBuf;
using System.ComponentModel;

namespace MyPhone.Notifications
{
    [ProtoContract]
    public class RequestTransferCall : IExtensible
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

        private string _CallScreening;

        [DefaultValue("")]
        [ProtoMember(4, IsRequired = false)]
        public string CallScreening
        {
            // The getter reads "" both when the field is unset and when it is set to "". Only
            // ShouldSerializeCallScreening shows which case applies, and only the set case is
            // written.
            get { return _CallScreening ?? ""; }
            set { _CallScreening = value; }
        }

        public bool ShouldSerializeCallScreening()
        {
            return _CallScreening != null;
        }

        public void ResetCallScreening()
        {
            _CallScreening = null;
        }

        private IExtension __pbn__extensionData;

        /// <summary>
        /// This is an explicit interface implementation, reached only through IExtensible. The
        /// extension store is created on the first call that passes createIfMissing as true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
