/*
 * Protobuf-net request message with no fields of its own. It serializes to an empty body apart
 * from any unknown fields kept in its extension data.
 */
namespace MyPhone.Notifications;

[global::ProtoBuf.ProtoContractAttribute()]
public class RequestGetWakeupCalls : global::ProtoBuf.IExtensible
{
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
}
