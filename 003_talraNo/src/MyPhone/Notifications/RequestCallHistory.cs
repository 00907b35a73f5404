/*
 * Defines a protobuf-net request message that selects call-history records. It has a required
 * type, owner, limit and offset, plus an optional search string and a From/To date range. Search
 * tracks whether it was set, so it is only written once it has been assigned.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace MyPhone.Notifications;

[ProtoContract]
public class RequestCallHistory : IExtensible
{
    [ProtoMember(1, IsRequired = true, Name = @"CallType")]
    public CallHistoryType CallType { get; set; }

    [ProtoMember(2, IsRequired = true, Name = @"DnOwner")]
    public string DnOwner { get; set; }

    /// <summary>
    /// RecordLimit and RecordOffset are required ints, so a zero in either is still sent
    /// explicitly.
    /// </summary>
    [ProtoMember(3, IsRequired = true, Name = @"RecordLimit")]
    public int RecordLimit { get; set; }

    [ProtoMember(4, IsRequired = true, Name = @"RecordOffset")]
    public int RecordOffset { get; set; }

    [ProtoMember(5, IsRequired = false, Name = @"Search")]
    [DefaultValue("")]
    public string Search
    {
        get => __pbn__Search ?? "";
        set => __pbn__Search = value;
    }
    private string __pbn__Search;
    public bool ShouldSerializeSearch() => __pbn__Search != null;
    public void ResetSearch() => __pbn__Search = null;

    /// <summary>
    /// From and To have no nullable backing or ShouldSerialize method. An unassigned value is
    /// default(DateTime), and protobuf-net's own default handling decides whether it goes on the
    /// wire.
    /// </summary>
    [ProtoMember(6)]
    public DateTime From { get; set; }

    [ProtoMember(7)]
    public DateTime To { get; set; }

    #region IExtensible Members

    private IExtension __pbn__extensionData;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
        return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    #endregion
}
