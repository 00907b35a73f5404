/*
 * Protobuf-net message that carries a list of WebRtcInboundRule entries in field 2, next to a
 * field 1 Action that defaults to NoUpdates and is written only once set.
 */
namespace MyPhone.Notifications;

[global::ProtoBuf.ProtoContract()]
public class WebRtcInboundRules : global::ProtoBuf.IExtensible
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
  /// Getter-only and created empty, so protobuf-net fills this instance on read; callers add or
  /// remove rules through Items rather than assigning a new list.
  /// </summary>
  private readonly global::System.Collections.Generic.List<global::MyPhone.Notifications.WebRtcInboundRule> _Items = [];
  [global::ProtoBuf.ProtoMember(2)]
  public global::System.Collections.Generic.List<global::MyPhone.Notifications.WebRtcInboundRule> Items => _Items;

  global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
}
