/*
 * Defines a protobuf-net request message that carries only a required call id, which is written
 * even when it is 0.
 */
using ProtoBuf;

namespace MyPhone.Notifications;

[ProtoContract]
public class RequestCallQualityReport : IExtensible
{
    [ProtoMember(1, IsRequired = true, Name = @"CallId")]
    public int CallId { get; set; }

    #region IExtensible Members

    private IExtension __pbn__extensionData;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
        return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    #endregion
}
