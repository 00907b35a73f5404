using System.ComponentModel;
using ProtoBuf;

namespace MyPhone.Notifications;

/// <summary>
/// Represent a ExactMatch request
/// </summary>
[ProtoContract]
public class RequestExactMatch : IExtensible
{
  /// <summary>the number to search exactly for</summary>
  [ProtoMember(1), DefaultValue("")]
  public string Number
  {
    // A null field reads as an empty string. Assigning null unsets it again, so it is left off the
    // wire.
    get => __pbn__Number ?? "";
    set => __pbn__Number = value;
  }
  /// <summary>Returns whether Number is specified</summary>
  public bool ShouldSerializeNumber() => __pbn__Number != null;
  /// <summary>Resets Number to its default value</summary>
  public void ResetNumber() => __pbn__Number = null;

  /// <summary>Indicates the type of the contact if known/should be returned first. See DnType.</summary>
  [ProtoMember(2)]
  public int DnType
  {
    // A plain int, so values outside any known set pass through unchanged. Unset reads as 0, but
    // an explicit 0 is still serialized.
    get => __pbn__DnType.GetValueOrDefault();
    set => __pbn__DnType = value;
  }
  /// <summary>Returns whether DnType is specified</summary>
  public bool ShouldSerializeDnType() => __pbn__DnType != null;
  /// <summary>Resets DnType to its default value</summary>
  public void ResetDnType() => __pbn__DnType = null;

  /// <summary>Whether to search on Company Directory contact</summary>
  [ProtoMember(3)]
  public bool SearchCompany
  {
    // Unset reads as false. ShouldSerializeSearchCompany separates an explicit false from no value
    // at all.
    get => __pbn__SearchCompany ?? false;
    set => __pbn__SearchCompany = value;
  }
  /// <summary>Returns whether SearchCompany is specified</summary>
  public bool ShouldSerializeSearchCompany() => __pbn__SearchCompany != null;
  /// <summary>Resets SearchCompany to its default value</summary>
  public void ResetSearchCompany() => __pbn__SearchCompany = null;

  /// <summary>Whether to search on personal address book contact</summary>
  [ProtoMember(4)]
  public bool SearchPersonal
  {
    get => __pbn__SearchPersonal ?? false;
    set => __pbn__SearchPersonal = value;
  }
  /// <summary>Returns whether SearchPersonal is specified</summary>
  public bool ShouldSerializeSearchPersonal() => __pbn__SearchPersonal != null;
  /// <summary>Resets SearchPersonal to its default value</summary>
  public void ResetSearchPersonal() => __pbn__SearchPersonal = null;

  /// <summary>Whether to search on Bridge type entry</summary>
  [ProtoMember(5)]
  public bool SearchBridge
  {
    // Same presence rule as the other search flags: only a non-null backing field is written.
    get => __pbn__SearchBridge ?? false;
    set => __pbn__SearchBridge = value;
  }
  /// <summary>Returns whether SearchBridge is specified</summary>
  public bool ShouldSerializeSearchBridge() => __pbn__SearchBridge != null;
  /// <summary>Resets SearchBridge to its default value</summary>
  public void ResetSearchBridge() => __pbn__SearchBridge = null;

  /// <summary>Whether to search on Group Calls type entry</summary>
  [ProtoMember(6)]
  public bool SearchGroup
  {
    get => __pbn__SearchGroup ?? false;
    set => __pbn__SearchGroup = value;
  }
  /// <summary>Returns whether SearchGroup is specified</summary>
  public bool ShouldSerializeSearchGroup() => __pbn__SearchGroup != null;
  /// <summary>Resets SearchGroup to its default value</summary>
  public void ResetSearchGroup() => __pbn__SearchGroup = null;

  /// <summary>
  /// A null backing field means unset. The ShouldSerialize methods rely only on this null check.
  /// </summary>
  private string __pbn__Number;
  private int? __pbn__DnType;
  private bool? __pbn__SearchCompany;
  private bool? __pbn__SearchPersonal;
  private bool? __pbn__SearchBridge;
  private bool? __pbn__SearchGroup;

  /// <summary>
  /// Keeps unknown tags so that a round trip does not drop them.
  /// </summary>
  private IExtension __pbn__extensionData;
  IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
}
