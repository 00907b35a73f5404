/*
 * A message query whose four members are all marked obsolete: a required new-only flag, two number
 * filters and a start time. Obsolete members still serialise, so anything set here is still sent.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public class RequestGetMyMessages : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// Required, so tag 1 is written on every serialisation, false included.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        [global::System.ObsoleteAttribute()]
        public bool OnlyNew { get; set; }

        private string __pbn__FromNumber;
        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.ObsoleteAttribute()]
        public string FromNumber
        {
            get => __pbn__FromNumber ?? "";
            set => __pbn__FromNumber = value;
        }
        public bool ShouldSerializeFromNumber() => __pbn__FromNumber != null;
        public void ResetFromNumber() => __pbn__FromNumber = null;

        /// <summary>
        /// A null backing member makes the getter return "" and causes tag 3 to be skipped.
        /// </summary>
        private string __pbn__FromBridgeNumber;
        [global::ProtoBuf.ProtoMember(3)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.ObsoleteAttribute()]
        public string FromBridgeNumber
        {
            get => __pbn__FromBridgeNumber ?? "";
            set => __pbn__FromBridgeNumber = value;
        }
        public bool ShouldSerializeFromBridgeNumber() => __pbn__FromBridgeNumber != null;
        public void ResetFromBridgeNumber() => __pbn__FromBridgeNumber = null;

        /// <summary>
        /// A plain auto-property with no presence tracking; when unset it reads default(DateTime).
        /// </summary>
        [global::ProtoBuf.ProtoMember(4)]
        [global::System.ObsoleteAttribute()]
        public DateTime StartingFrom { get; set; }

    }

}
