/*
 * Defines a protobuf-net message with a single required int Count, which is written even when it
 * is zero.
 */
using ProtoBuf;

namespace MyPhone.Notifications;

[ProtoContract]
public class ResponseCallHistoryCount : IExtensible
{
    [ProtoMember(1, IsRequired = true, Name = @"Count")]
    public int Count { get; set; }

    #region IExtensible Members

    private IExtension __pbn__extensionData;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
        return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    #endregion
}
