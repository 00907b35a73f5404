/*
 * Protobuf-net message for one DIDRuleInfo entry. Each of its eight numbered fields keeps a
 * nullable backing value, so the object can tell a field that was never set from one set to its
 * default. Getters turn an unset field into Action NoUpdates, ActiveHoursType AllHours, an empty
 * string, zero or false. The matching ShouldSerialize method lets protobuf-net skip writing an
 * unset field, and Reset returns a field to unset. Wire fields the contract does not map are kept
 * in the extension object, so they are written out again on re-serialization.
 */
namespace MyPhone.Notifications;

[global::ProtoBuf.ProtoContract()]
public class DIDRuleInfo : global::ProtoBuf.IExtensible
{
  /// <summary>
  /// Holds fields read from the wire whose numbers no member maps; it is reached through
  /// GetExtensionObject at the end of the class.
  /// </summary>
  private global::ProtoBuf.IExtension __pbn__extensionData;
  private global::MyPhone.Notifications.ActionType? __pbn__Action;

  [global::ProtoBuf.ProtoMember(1)]
  [global::System.ComponentModel.DefaultValue(global::MyPhone.Notifications.ActionType.NoUpdates)]
  public global::MyPhone.Notifications.ActionType Action
  {
    // An unset field reads as NoUpdates, the same value DefaultValue names, so this getter cannot
    // tell unset from an explicit NoUpdates; ShouldSerializeAction can.
    get => __pbn__Action ?? global::MyPhone.Notifications.ActionType.NoUpdates;
    set => __pbn__Action = value;
  }

  /// <summary>
  /// Setting Action to NoUpdates explicitly still makes this true, so the value is written even
  /// though it equals the default.
  /// </summary>
  public bool ShouldSerializeAction() => __pbn__Action != null;
  public void ResetAction() => __pbn__Action = null;

  private int? __pbn__Id;
  [global::ProtoBuf.ProtoMember(2)]
  public int Id
  {
    get => __pbn__Id ?? default(int);
    set => __pbn__Id = value;
  }

  public bool ShouldSerializeId() => __pbn__Id != null;
  public void ResetId() => __pbn__Id = null;

  private global::MyPhone.Notifications.HoursType? __pbn__ActiveHoursType;
  [global::ProtoBuf.ProtoMember(3)]
  [global::System.ComponentModel.DefaultValue(global::MyPhone.Notifications.HoursType.AllHours)]
  public global::MyPhone.Notifications.HoursType ActiveHoursType
  {
    get => __pbn__ActiveHoursType ?? global::MyPhone.Notifications.HoursType.AllHours;
    set => __pbn__ActiveHoursType = value;
  }

  public bool ShouldSerializeActiveHoursType() => __pbn__ActiveHoursType != null;
  public void ResetActiveHoursType() => __pbn__ActiveHoursType = null;

  private string __pbn__DIDName;
  [global::ProtoBuf.ProtoMember(4)]
  [global::System.ComponentModel.DefaultValue("")]
  public string DIDName
  {
    get => __pbn__DIDName ?? "";
    // Assigning null clears presence just as ResetDIDName does, because both the getter and
    // ShouldSerializeDIDName look only at the backing field.
    set => __pbn__DIDName = value;
  }

  public bool ShouldSerializeDIDName() => __pbn__DIDName != null;
  public void ResetDIDName() => __pbn__DIDName = null;

  private string __pbn__DIDNumber;
  [global::ProtoBuf.ProtoMember(5)]
  [global::System.ComponentModel.DefaultValue("")]
  public string DIDNumber
  {
    get => __pbn__DIDNumber ?? "";
    set => __pbn__DIDNumber = value;
  }

  public bool ShouldSerializeDIDNumber() => __pbn__DIDNumber != null;
  public void ResetDIDNumber() => __pbn__DIDNumber = null;

  private bool? __pbn__CalledAtSpecifiedTime;
  [global::ProtoBuf.ProtoMember(6)]
  public bool CalledAtSpecifiedTime
  {
    get => __pbn__CalledAtSpecifiedTime ?? default(bool);
    set => __pbn__CalledAtSpecifiedTime = value;
  }

  public bool ShouldSerializeCalledAtSpecifiedTime() => __pbn__CalledAtSpecifiedTime != null;
  public void ResetCalledAtSpecifiedTime() => __pbn__CalledAtSpecifiedTime = null;

  private bool? __pbn__CalledOutOfSpecifiedTime;
  [global::ProtoBuf.ProtoMember(7)]
  public bool CalledOutOfSpecifiedTime
  {
    get => __pbn__CalledOutOfSpecifiedTime ?? default(bool);
    set => __pbn__CalledOutOfSpecifiedTime = value;
  }

  public bool ShouldSerializeCalledOutOfSpecifiedTime() => __pbn__CalledOutOfSpecifiedTime != null;
  public void ResetCalledOutOfSpecifiedTime() => __pbn__CalledOutOfSpecifiedTime = null;

  private bool? __pbn__CalledOnHolidays;
  [global::ProtoBuf.ProtoMember(8)]
  public bool CalledOnHolidays
  {
    get => __pbn__CalledOnHolidays ?? default(bool);
    set => __pbn__CalledOnHolidays = value;
  }

  public bool ShouldSerializeCalledOnHolidays() => __pbn__CalledOnHolidays != null;
  public void ResetCalledOnHolidays() => __pbn__CalledOnHolidays = null;
  global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
}
