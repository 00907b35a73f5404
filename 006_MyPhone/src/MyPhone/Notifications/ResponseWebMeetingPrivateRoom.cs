/*
 * A protobuf-net reply carrying one optional link string as field 1. When the link is unset, the
 * getter returns "" and the serializer omits the field; unknown incoming fields are held in the
 * extension store.
 */
using System.ComponentModel;
using ProtoBuf;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContractAttribute()]
    public class ResponseWebMeetingPrivateRoom : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Set to "", it is still written, because ShouldSerializeOpenLink checks for null, not for
        /// empty.
        /// </summary>
        private string __pbn__OpenLink;
        [global::ProtoBuf.ProtoMemberAttribute(1)]
        [global::System.ComponentModel.DefaultValueAttribute("")]
        public string OpenLink
        {
            get { return __pbn__OpenLink ?? ""; }
            set { __pbn__OpenLink = value; }
        }
        public bool ShouldSerializeOpenLink() { return __pbn__OpenLink != null; }
        public void ResetOpenLink() { __pbn__OpenLink = null; }

        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
