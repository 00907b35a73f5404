/*
 * Request with a device contact and two connection ids, MovePartyOfLocalConnectionId and
 * ReplaceLocalConnectionIdWithMovedParty, as protobuf-net fields 1 to 3. Each field keeps a
 * nullable backing field, so an unset value can be told from one set to 0 or empty. The getters
 * hide null behind those defaults, and the ShouldSerialize and Reset pairs report and clear
 * presence. Unknown wire fields survive in the extension object.
 */
using ProtoBuf;
using System.ComponentModel;

namespace MyPhone.Notifications
{
    [ProtoContract]
    public class RequestJoinCalls : IExtensible
    {
        private string _DeviceContact;

        [DefaultValue("")]
        [ProtoMember(1, IsRequired = false)]
        public string DeviceContact
        {
            get { return _DeviceContact ?? ""; }
            set { _DeviceContact = value; }
        }

        public bool ShouldSerializeDeviceContact()
        {
            return _DeviceContact != null;
        }

        public void ResetDeviceContact()
        {
            _DeviceContact = null;
        }

        private int? _MovePartyOfLocalConnectionId;

        [ProtoMember(2, IsRequired = false)]
        public int MovePartyOfLocalConnectionId
        {
            // Both connection ids read 0 when unset, so 0 cannot signal absence. Check this
            // field's ShouldSerialize method, or the matching method for the other id, instead.
            get { return _MovePartyOfLocalConnectionId ?? default(int); }
            set { _MovePartyOfLocalConnectionId = value; }
        }

        public bool ShouldSerializeMovePartyOfLocalConnectionId()
        {
            return _MovePartyOfLocalConnectionId.HasValue;
        }

        public void ResetMovePartyOfLocalConnectionId()
        {
            _MovePartyOfLocalConnectionId = null;
        }

        private int? _ReplaceLocalConnectionIdWithMovedParty;

        [ProtoMember(3, IsRequired = false)]
        public int ReplaceLocalConnectionIdWithMovedParty
        {
            get { return _ReplaceLocalConnectionIdWithMovedParty ?? default(int); }
            set { _ReplaceLocalConnectionIdWithMovedParty = value; }
        }

        public bool ShouldSerializeReplaceLocalConnectionIdWithMovedParty()
        {
            return _ReplaceLocalConnectionIdWithMovedParty.HasValue;
        }

        /// <summary>
        /// Resetting returns the field to unset, so the next serialize skips it while the getter
        /// still reads 0.
        /// </summary>
        public void ResetReplaceLocalConnectionIdWithMovedParty()
        {
            _ReplaceLocalConnectionIdWithMovedParty = null;
        }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
