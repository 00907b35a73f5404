/*
 * Protobuf-net message holding six optional string fields under tags 1 to 6, nested in
 * PushSubscription under tag 3. Every field follows one pattern. A nullable string backing field
 * holds the value, and the getter turns null into "". The setter stores the value as given. A
 * ShouldSerialize method lets the serializer skip unset fields, and a Reset method clears the
 * field back to unset.
 */
namespace MyPhone.Notifications;

[global::ProtoBuf.ProtoContractAttribute()]
public class PushSubscriptionData : global::ProtoBuf.IExtensible
{
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// Null means the field was never set or read from the wire. That is the only state
    /// ShouldSerializeDeliveryType treats as absent.
    /// </summary>
    private string __pbn__DeliveryType;
    [global::ProtoBuf.ProtoMemberAttribute(1)]
    [global::System.ComponentModel.DefaultValue("")]
    public string DeliveryType
    {
        get => __pbn__DeliveryType ?? "";
        // Assigning null here has the same effect as calling ResetDeliveryType.
        set => __pbn__DeliveryType = value;
    }
    public bool ShouldSerializeDeliveryType() => __pbn__DeliveryType != null;
    public void ResetDeliveryType() => __pbn__DeliveryType = null;

    private string __pbn__DestinationAddress;
    [global::ProtoBuf.ProtoMemberAttribute(2)]
    [global::System.ComponentModel.DefaultValue("")]
    public string DestinationAddress
    {
        // An empty result cannot distinguish "sent empty" from "not sent". Use
        // ShouldSerializeDestinationAddress when that matters.
        get => __pbn__DestinationAddress ?? "";
        set => __pbn__DestinationAddress = value;
    }
    public bool ShouldSerializeDestinationAddress() => __pbn__DestinationAddress != null;
    public void ResetDestinationAddress() => __pbn__DestinationAddress = null;

    private string __pbn__ModelName;
    [global::ProtoBuf.ProtoMemberAttribute(3)]
    [global::System.ComponentModel.DefaultValue("")]
    public string ModelName
    {
        get => __pbn__ModelName ?? "";
        set => __pbn__ModelName = value;
    }
    public bool ShouldSerializeModelName() => __pbn__ModelName != null;
    public void ResetModelName() => __pbn__ModelName = null;

    private string __pbn__CustomName;
    [global::ProtoBuf.ProtoMemberAttribute(4)]
    [global::System.ComponentModel.DefaultValue("")]
    public string CustomName
    {
        get => __pbn__CustomName ?? "";
        set => __pbn__CustomName = value;
    }
    public bool ShouldSerializeCustomName() => __pbn__CustomName != null;
    public void ResetCustomName() => __pbn__CustomName = null;

    private string __pbn__Instance;
    [global::ProtoBuf.ProtoMemberAttribute(5)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Instance
    {
        get => __pbn__Instance ?? "";
        set => __pbn__Instance = value;
    }
    public bool ShouldSerializeInstance() => __pbn__Instance != null;
    public void ResetInstance() => __pbn__Instance = null;

    private string __pbn__Options;
    /// <summary>
    /// Carried as one string. Nothing in this class parses or checks its contents.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(6)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Options
    {
        get => __pbn__Options ?? "";
        set => __pbn__Options = value;
    }
    public bool ShouldSerializeOptions() => __pbn__Options != null;
    public void ResetOptions() => __pbn__Options = null;
}
