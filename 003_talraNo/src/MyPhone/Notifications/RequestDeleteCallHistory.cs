/*
 * Defines a protobuf-net message for a delete request: a required type, an optional array of ids
 * and a start date, together with the usual extension storage for unknown fields.
 */
using System;
using ProtoBuf;

namespace MyPhone.Notifications;

[ProtoContract]
public class RequestDeleteCallHistory : IExtensible
{
    [ProtoMember(1, IsRequired = true, Name = @"Type")]
    public DeleteHistoryType Type { get; set; }

    /// <summary>
    /// A settable array with no initializer, so it is null until it is assigned or filled in by
    /// deserialization. Callers have to handle null.
    /// </summary>
    [ProtoMember(2, Name = @"IdList")]
    public int[] IdLists { get; set; }

    [ProtoMember(3)]
    public DateTime StartFrom { get; set; }

    #region IExtensible Members

    private IExtension __pbn__extensionData;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
        return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    #endregion
}
