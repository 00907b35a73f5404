/*
 * Defines a protobuf-net message that holds a repeated list of QualityReport entries, mapped under
 * the name Quality. The list is get-only and starts empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace MyPhone.Notifications;

[ProtoContract]
public class ResponseCallQualityReport : IExtensible
{
    [ProtoMember(1, Name = @"Quality")]
    public List<QualityReport> Qualities { get; } = new();

    #region IExtensible Members

    private IExtension __pbn__extensionData;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
        return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    #endregion
}
