/*
 * Protobuf-net response message holding a list of PartyWithUnreadMessages entries under tag 1.
 */
namespace MyPhone.Notifications;

[global::ProtoBuf.ProtoContractAttribute()]
public class ResponseUnreadMessagesCount : global::ProtoBuf.IExtensible
{
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// Get-only and created empty, so callers can add to it directly without a null check.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(1)]
    public global::System.Collections.Generic.List<MyPhone.Notifications.PartyWithUnreadMessages> Items { get; } = [];

}
