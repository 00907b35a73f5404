/*
 * Request with a connection id, a local flag, a device id and a call-control flag, as protobuf-net
 * fields 1 to 4. Each value is kept in a nullable backing field, so "not set" differs from "set to
 * 0, false or empty". The getters substitute those defaults, and the ShouldSerialize and Reset
 * pairs report and clear presence. Unknown wire fields are retained through the extension object.
 */
using ProtoBuf;
using System.ComponentModel;

namespace MyPhone.Notifications
{
    [ProtoContract]
    public class RequestPickupCall : IExtensible
    {
        private int? _LocalConnectionId;

        [ProtoMember(1, IsRequired = false)]
        public int LocalConnectionId
        {
            // An unset id reads 0, the same as an id explicitly set to 0.
            // ShouldSerializeLocalConnectionId is the only way to tell the two apart.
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

        private string _DeviceID;

        [DefaultValue("")]
        [ProtoMember(3, IsRequired = false)]
        public string DeviceID
        {
            // Assigning null clears presence the same way ResetDeviceID does, while assigning ""
            // writes an empty string.
            get { return _DeviceID ?? ""; }
            set { _DeviceID = value; }
        }

        public bool ShouldSerializeDeviceID()
        {
            return _DeviceID != null;
        }

        public void ResetDeviceID()
        {
            _DeviceID = null;
        }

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
