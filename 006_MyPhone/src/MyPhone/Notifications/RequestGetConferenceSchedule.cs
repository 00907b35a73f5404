/*
 * A protobuf-net request carrying an Id (field 1) and a PinCode (field 2), each written only after
 * it has been assigned.
 */
using ProtoBuf;
using System.ComponentModel;

namespace MyPhone.Notifications;

[ProtoContract]
public class RequestGetConferenceSchedule : IExtensible
{
  private IExtension __pbn__extensionData;
  /// <summary>
  /// Null until set; an Id assigned 0 is still sent, while an untouched one is omitted even though
  /// both read back as 0.
  /// </summary>
  private int? __pbn__Id;
  private string __pbn__PinCode;

  IExtension IExtensible.GetExtensionObject(bool createIfMissing)
  {
    return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  [ProtoMember(1)]
  public int Id
  {
    get => __pbn__Id.GetValueOrDefault();
    set => __pbn__Id = new int?(value);
  }

  public bool ShouldSerializeId() => __pbn__Id.HasValue;

  public void ResetId() => __pbn__Id = new int?();

  [ProtoMember(2)]
  [DefaultValue("")]
  public string PinCode
  {
    get => __pbn__PinCode ?? "";
    set => __pbn__PinCode = value;
  }

  public bool ShouldSerializePinCode() => __pbn__PinCode != null;

  public void ResetPinCode() => __pbn__PinCode = (string) null;
}
