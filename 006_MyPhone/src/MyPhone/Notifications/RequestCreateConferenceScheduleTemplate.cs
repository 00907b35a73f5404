/*
 * A fieldless protobuf-net message that serializes empty except for unknown fields kept in its
 * extension store.
 */
using ProtoBuf;

namespace MyPhone.Notifications;

[ProtoContract]
public class RequestCreateConferenceScheduleTemplate : IExtensible
{
  private IExtension __pbn__extensionData;

  IExtension IExtensible.GetExtensionObject(bool createIfMissing)
  {
    return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }
}
