/*
 * Protobuf-net request message whose single field, tag 1, nests a PushSubscriptions message
 * holding the action and the list of subscription entries.
 */
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContractAttribute()]
    public class RequestUpdatePushSubscriptions : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Null until assigned. When it is null, nothing is written for tag 1.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1)]
        public MyPhone.Notifications.PushSubscriptions Subscriptions { get; set; }

    }
}
