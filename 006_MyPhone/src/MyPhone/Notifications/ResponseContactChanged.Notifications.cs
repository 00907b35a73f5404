/*
 * Protobuf-net response carrying one nested Contact message in field 1; the Update property has no
 * presence flag, so null means the field was absent.
 */
using ProtoBuf;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContractAttribute()]
    public class ResponseContactChanged : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = @"Update")]
        public MyPhone.Notifications.Contact Update { get; set; }
    }
}
