/*
 * Defines a protobuf-net message that holds a repeated list of CallHistoryRecord entries. The list
 * is get-only and starts empty, so it is never null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace MyPhone.Notifications;

[ProtoContract]
public class ResponseCallHistory : IExtensible
{
    [ProtoMember(1)]
    public List<CallHistoryRecord> Records { get; } = new();

    #region IExtensible Members

    private IExtension __pbn__extensionData;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
        return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    #endregion
}
