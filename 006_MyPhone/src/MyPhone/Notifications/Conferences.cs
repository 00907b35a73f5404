/*
 * Protobuf-net message that pairs an optional Action value (field 1) with a repeated list of
 * ConferenceState entries (field 2); fields read from the wire that have no member here are kept
 * in the extension store and written back out.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;

namespace MyPhone.Notifications;

[ProtoContract]
public class Conferences : IExtensible
{
  private IExtension __pbn__extensionData;
  private ActionType? __pbn__Action;

  IExtension IExtensible.GetExtensionObject(bool createIfMissing)
  {
    return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  [ProtoMember(1)]
  [DefaultValue(ActionType.NoUpdates)]
  public ActionType Action
  {
    get => __pbn__Action.GetValueOrDefault();
    set => __pbn__Action = new ActionType?(value);
  }

  public bool ShouldSerializeAction() => __pbn__Action.HasValue;

  public void ResetAction() => __pbn__Action = new ActionType?();

  [ProtoMember(2)]
  public List<ConferenceState> Items { get; } = new();
}
