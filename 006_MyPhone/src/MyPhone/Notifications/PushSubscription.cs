/*
 * Protobuf-net message for one subscription entry: an action value, an int id, a nested
 * PushSubscriptionData and a timestamp of the project's own DateTime message type. The two scalar
 * fields track presence through nullable backing fields. The two message fields are plain
 * references that the serializer writes only when they are not null.
 */
namespace MyPhone.Notifications;

[global::ProtoBuf.ProtoContractAttribute()]
public class PushSubscription : global::ProtoBuf.IExtensible
{
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    private MyPhone.Notifications.ActionType? __pbn__Action;
    [global::ProtoBuf.ProtoMemberAttribute(1)]
    [global::System.ComponentModel.DefaultValue(MyPhone.Notifications.ActionType.NoUpdates)]
    public MyPhone.Notifications.ActionType Action
    {
        // When unset, GetValueOrDefault returns default(ActionType), the enum's zero value.
        // ShouldSerializeAction still reports the field as absent.
        get => __pbn__Action.GetValueOrDefault();
        set => __pbn__Action = value;
    }
    public bool ShouldSerializeAction() => __pbn__Action != null;
    public void ResetAction() => __pbn__Action = null;

    private int? __pbn__Id;
    [global::ProtoBuf.ProtoMemberAttribute(2)]
    public int Id
    {
        get => __pbn__Id.GetValueOrDefault();
        set => __pbn__Id = value;
    }
    public bool ShouldSerializeId() => __pbn__Id != null;
    public void ResetId() => __pbn__Id = null;

    /// <summary>
    /// Not created on construction, so it stays null until assigned. A decoded message without tag
    /// 3 also leaves it null, so readers must check it.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(3)]
    public MyPhone.Notifications.PushSubscriptionData Subscription { get; set; }

    [global::ProtoBuf.ProtoMemberAttribute(4)]
    public global::MyPhone.Notifications.DateTime LastActivity { get; set; }
}
