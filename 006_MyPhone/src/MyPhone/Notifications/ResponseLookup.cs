using System.Collections.Generic;
using ProtoBuf;

namespace MyPhone.Notifications;

/// <summary>
/// Represents a LookupContact response
/// </summary>
[ProtoContract]
public class ResponseLookup : IExtensible
{
  /// <summary>
  /// Entries has no setter and is never null; it holds at most the current page of results.
  /// </summary>
  [ProtoMember(1)]
  public List<Contact> Entries { get; } = new List<Contact>();

  /// <summary>the total amount of contacts found matching the criteria</summary>
  [ProtoMember(2)]
  public int TotalCount
  {
    // TotalCount may be larger than the number of Entries, since it counts every match rather than
    // the returned page. An unset value reads as 0.
    get => __pbn__TotalCount.GetValueOrDefault();
    set => __pbn__TotalCount = value;
  }
  /// <summary>Returns whether TotalCount is specified</summary>
  public bool ShouldSerializeTotalCount() => __pbn__TotalCount != null;
  /// <summary>Resets TotalCount to its default value</summary>
  public void ResetTotalCount() => __pbn__TotalCount = null;
  private int? __pbn__TotalCount;
  /// <summary>
  /// Keeps unknown fields from the peer when the message is written again.
  /// </summary>
  private IExtension __pbn__extensionData;
  IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
}
