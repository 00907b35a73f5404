/*
 * Protobuf-net message that wraps a list of DIDRuleInfo entries in field 2, with an Action in
 * field 1 that reads as NoUpdates when unset and is written only once assigned.
 */
namespace MyPhone.Notifications;

[global::ProtoBuf.ProtoContract()]
public class DIDRuleInfos : global::ProtoBuf.IExtensible
{
  private global::ProtoBuf.IExtension __pbn__extensionData;
  private global::MyPhone.Notifications.ActionType? __pbn__Action;

  [global::ProtoBuf.ProtoMember(1)]
  [global::System.ComponentModel.DefaultValue(global::MyPhone.Notifications.ActionType.NoUpdates)]
  public global::MyPhone.Notifications.ActionType Action
  {
    get => __pbn__Action ?? global::MyPhone.Notifications.ActionType.NoUpdates;
    set => __pbn__Action = value;
  }

  public bool ShouldSerializeAction() => __pbn__Action != null;
  public void ResetAction() => __pbn__Action = null;

  /// <summary>
  /// Created empty and never replaced, so deserialization adds entries to this same list; an empty
  /// list puts no field 2 entries on the wire.
  /// </summary>
  private readonly global::System.Collections.Generic.List<global::MyPhone.Notifications.DIDRuleInfo> _Items = [];
  [global::ProtoBuf.ProtoMember(2)]
  public global::System.Collections.Generic.List<global::MyPhone.Notifications.DIDRuleInfo> Items => _Items;

  global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
}
