using System.Collections.Generic;
using ProtoBuf;

namespace MyPhone.Notifications;

/// <summary>
/// Represent a BatchExactMatch response
/// </summary>
[ProtoContract]
public class ResponseBatchExactMatch : IExtensible
{
  /// <summary>all results matching respective ExactMatch requests. Empty-null results are no found.</summary>
  [ProtoMember(1, Name = "Result")]
  public List<ResponseExactMatch> Results { get; } = new List<ResponseExactMatch>();

  /// <summary>
  /// Results has no setter and is never null. The wire name is "Result", and a null Contact in an
  /// entry means that lookup had no match.
  /// </summary>
  private IExtension __pbn__extensionData;
  IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
}
