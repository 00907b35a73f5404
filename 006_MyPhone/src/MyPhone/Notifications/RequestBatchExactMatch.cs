using System.Collections.Generic;
using ProtoBuf;

namespace MyPhone.Notifications;

/// <summary>
/// Represents a BatchExactMatch request
/// </summary>
[ProtoContract]
public class RequestBatchExactMatch : IExtensible
{
  /// <summary>the numbers to search exactly for</summary>
  [ProtoMember(1, Name = "ToSearch")]
  public List<RequestExactMatch> ToSearchs { get; } = new List<RequestExactMatch>();

  /// <summary>
  /// ToSearchs has no setter; it is always non-null and starts empty. Items read from the wire are
  /// appended to it, and the wire name stays "ToSearch".
  /// </summary>
  private IExtension __pbn__extensionData;
  IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
}
