/*
 * Defines a protobuf-net request message whose only data member is an optional DnType filter, plus
 * extension storage for unknown fields.
 */
using System.ComponentModel;
using ProtoBuf;

namespace MyPhone.Notifications;

[ProtoContract]
public class RequestGetExtensions : IExtensible
{
    [ProtoMember(1)]
    [DefaultValue(DnType.None)]
    public DnType Type
    {
        get => __pbn__Type.GetValueOrDefault();
        set => __pbn__Type = value;
    }
    /// <summary>
    /// While this is null, Type reads as DnType.None and nothing is written, so the request goes
    /// out with no type field at all.
    /// </summary>
    private DnType? __pbn__Type;
    public bool ShouldSerializeType() => __pbn__Type.HasValue;
    public void ResetType() => __pbn__Type = null;

    #region IExtensible Members

    private IExtension __pbn__extensionData;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
        return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    #endregion
}
