/*
 * Protobuf-net response message returning a list of WakeupCall entries under tag 1.
 */
namespace MyPhone.Notifications;

[global::ProtoBuf.ProtoContractAttribute()]
public class ResponseWakeupCalls : global::ProtoBuf.IExtensible
{
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// Created empty and never replaced. Deserializing fills this instance, and an empty list
    /// writes nothing.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(1)]
    public global::System.Collections.Generic.List<global::MyPhone.Notifications.WakeupCall> WakeupCalls { get; } = [];

}
