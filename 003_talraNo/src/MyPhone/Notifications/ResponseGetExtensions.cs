/*
 * Defines a protobuf-net message that pairs a required ActionType with a get-only list of
 * ExtensionInfo items. The list starts empty, and decoded items are appended to that same list.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace MyPhone.Notifications;

[ProtoContract]
public class ResponseGetExtensions : IExtensible
{
    [ProtoMember(1, IsRequired = true)]
    public ActionType Action { get; set; }

    [ProtoMember(2)]
    public List<ExtensionInfo> Items { get; } = new();

    #region IExtensible Members

    private IExtension __pbn__extensionData;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
        return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    #endregion
}
