/*
 * Request with a destination, an intercom-to-source flag, a device id and a call-control flag, as
 * protobuf-net fields 1 to 4. Every field keeps a nullable backing field, so the class can tell
 * "never set" from "set to empty or false". The getters hide null behind "" or false, and the
 * ShouldSerialize and Reset pairs expose and clear that presence for the serializer. Fields the
 * contract does not recognise are kept in the extension object.
 */
using ProtoBuf;
using System.ComponentModel;

namespace MyPhone.Notifications
{
    [ProtoContract]
    public class RequestMakeCall : IExtensible
    {
        private string _Destination;

        [DefaultValue("")]
        [ProtoMember(1, IsRequired = false)]
        public string Destination
        {
            // The getter never returns null. A caller who sets nothing reads "", and
            // ShouldSerializeDestination returns false, so the field is left off the wire.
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

        private bool? _UseIntercomToSource;

        [ProtoMember(2, IsRequired = false)]
        public bool UseIntercomToSource
        {
            get { return _UseIntercomToSource ?? default(bool); }
            set { _UseIntercomToSource = value; }
        }

        public bool ShouldSerializeUseIntercomToSource()
        {
            return _UseIntercomToSource.HasValue;
        }

        public void ResetUseIntercomToSource()
        {
            _UseIntercomToSource = null;
        }

        private string _DeviceID;

        [DefaultValue("")]
        [ProtoMember(3, IsRequired = false)]
        public string DeviceID
        {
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

        /// <summary>
        /// Assigning false still counts as set, so false is written. Only ResetEnableCallControl
        /// takes the field off the wire again.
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
