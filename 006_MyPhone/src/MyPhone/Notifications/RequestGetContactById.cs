using System.ComponentModel;
using ProtoBuf;

namespace MyPhone.Notifications;

/// <summary>
/// Represents a GetContactById request
/// </summary>
[ProtoContract]
public class RequestGetContactById : IExtensible
{
  /// <summary>the id of the contact to get information on</summary>
  [ProtoMember(1)]
  public int Id
  {
    // Unset reads as 0, but an explicit 0 is still serialized because presence is tracked
    // separately.
    get => __pbn__Id.GetValueOrDefault();
    set => __pbn__Id = value;
  }
  /// <summary>Returns whether Id is specified</summary>
  public bool ShouldSerializeId() => __pbn__Id != null;
  /// <summary>Resets Id to its default value</summary>
  public void ResetId() => __pbn__Id = null;

  /// <summary>the contactType of the contact to be returned - external OR internal, otherwise returns both.</summary>
  [ProtoMember(2), DefaultValue(ContactType.LocalUser)]
  public ContactType ContactType
  {
    // An unset field reads as the enum's zero value. Only a non-null backing field is written,
    // whatever the DefaultValue attribute says.
    get => __pbn__ContactType.GetValueOrDefault();
    set => __pbn__ContactType = value;
  }
  /// <summary>Returns whether ContactType is specified</summary>
  public bool ShouldSerializeContactType() => __pbn__ContactType != null;
  /// <summary>Resets ContactType to its default value</summary>
  public void ResetContactType() => __pbn__ContactType = null;

  private int? __pbn__Id;
  private ContactType? __pbn__ContactType;

  /// <summary>
  /// Keeps unknown fields across deserialize and serialize.
  /// </summary>
  private IExtension __pbn__extensionData;
  IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
}
