/*
 * Defines the protobuf-net message for one call-history entry. It carries a required owner string
 * and id, an optional connections sub-message, a repeated quality list and a flag that tracks
 * whether it was set. Unknown fields read from the wire are kept in the extension object, so they
 * survive a later re-serialize.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace MyPhone.Notifications;
[ProtoContract]
public class CallHistoryRecord : IExtensible
{
    [ProtoMember(1, IsRequired = true, Name = @"DnOwner")]
    public string DnOwner { get; set; }

    [ProtoMember(2, IsRequired = true, Name = @"Id")]
    public int Id { get; set; }

    [ProtoMember(3, Name = @"connections")]
    public CallHistoryConnections Connections { get; set; }

    /// <summary>
    /// Marked obsolete, so any code that uses it gets a compiler warning. It is still mapped to
    /// field 4, starts empty and is never null.
    /// </summary>
    [Obsolete]
    [ProtoMember(4, Name = @"Quality")]
    public List<QualityReport> Qualities { get; } = new();

    [ProtoMember(5, IsRequired = false)]
    public bool HasQualityRecords
    {
        get => __pbn__HasQualityRecords.GetValueOrDefault();
        set => __pbn__HasQualityRecords = value;
    }
    /// <summary>
    /// Null means the flag was never set. In that case the getter returns false and
    /// ShouldSerializeHasQualityRecords returns false, so the field is left out of the output.
    /// Assigning false makes it non-null, so it is then written.
    /// </summary>
    private bool? __pbn__HasQualityRecords;
    public bool ShouldSerializeHasQualityRecords() => __pbn__HasQualityRecords.HasValue;
    public void ResetHasQualityRecords() => __pbn__HasQualityRecords = null;

    #region IExtensible Members

    private IExtension __pbn__extensionData;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
        return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    #endregion
}
