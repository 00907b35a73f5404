/*
 * A single-field protobuf-net request whose DontSendVM flag is sent only once assigned; setting it
 * to false still writes field 1, and ResetDontSendVM removes it again.
 */
using ProtoBuf;

namespace MyPhone.Notifications;

[ProtoContract]
public class RequestMyInfo : IExtensible
{
  private IExtension __pbn__extensionData;
  private bool? __pbn__DontSendVM;

  IExtension IExtensible.GetExtensionObject(bool createIfMissing)
  {
    return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  [ProtoMember(1)]
  public bool DontSendVM
  {
    get => __pbn__DontSendVM.GetValueOrDefault();
    set => __pbn__DontSendVM = new bool?(value);
  }

  public bool ShouldSerializeDontSendVM() => __pbn__DontSendVM.HasValue;

  public void ResetDontSendVM() => __pbn__DontSendVM = new bool?();
}
