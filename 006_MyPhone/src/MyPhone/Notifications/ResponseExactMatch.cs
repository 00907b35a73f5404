using ProtoBuf;

namespace MyPhone.Notifications;

/// <summary>
/// Represent a ExactMatch response
/// </summary>
[ProtoContract]
public class ResponseExactMatch : IExtensible
{
  /// <summary>the contact that was found by the number</summary>
  [ProtoMember(1)]
  public Contact Contact
  {
    // There is no presence tracking here. A null Contact is simply not written, and the reader
    // then sees null.
    get;
    set;
  }

  /// <summary>
  /// Keeps unknown fields from the peer across a round trip.
  /// </summary>
  private IExtension __pbn__extensionData;
  IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
}
