/*
 * Request carrying a connection id, a barge-in mode, a device contact and a call-control flag as
 * protobuf-net fields 1 to 4. Each value sits in a nullable backing field, so an unset value can
 * be told apart from a set default. The getters substitute 0, the enum's zero value, an empty
 * string or false, while the ShouldSerialize and Reset pairs expose and clear presence for the
 * serializer. Fields the contract does not recognise are held by the extension object.
 */
using ProtoBuf;
using System.ComponentModel;

namespace MyPhone.Notifications
{
    [ProtoContract]
    public class RequestBargeInCall : IExtensible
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

        private BargeInMode? _Mode;

        [DefaultValue(BargeInMode.BargeIn)]
        [ProtoMember(2, Name = "mode", IsRequired = false)]
        public BargeInMode Mode
        {
            // When unset, this returns default(BargeInMode), the enum member with value zero; the
            // DefaultValue attribute does not supply this fallback.
            get { return _Mode ?? default(BargeInMode); }
            set { _Mode = value; }
        }

        public bool ShouldSerializeMode()
        {
            return _Mode.HasValue;
        }

        public void ResetMode()
        {
            _Mode = null;
        }

        private string _DeviceContact;

        [DefaultValue("")]
        [ProtoMember(3, IsRequired = false)]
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

        /// <summary>
        /// Presence counts for false too: assigning false makes ShouldSerializeEnableCallControl
        /// return true, so false is written explicitly.
        /// </summary>
        private bool? _EnableCallControl;

        [ProtoMember(4, IsRequired = false)]
        public bool EnableCallControl
        {
            get { return _EnableCallControl ?? default(bool); }
            set { _EnableCallControl = value; }
        }

        public bool ShouldSerializeEnableCallControl()
        {
            return _EnableCallControl.HasValue;
        }

        public void ResetEnableCallControl()
        {
            _EnableCallControl = null;
        }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
