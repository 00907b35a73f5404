/*
 * Defines a protobuf-net request message with the same type, owner, search and date-range filter
 * members as RequestCallHistory, but without limit or offset. The two classes number their fields
 * differently: here From and To are fields 4 and 5, not 6 and 7.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace MyPhone.Notifications;

[ProtoContract]
public class RequestCallHistoryCount : IExtensible
{
    [ProtoMember(1, IsRequired = true, Name = @"CallType")]
    public CallHistoryType CallType { get; set; }

    [ProtoMember(2, IsRequired = true, Name = @"DnOwner")]
    public string DnOwner { get; set; }

    [ProtoMember(3, IsRequired = false, Name = @"Search")]
    [DefaultValue("")]
    public string Search
    {
        get => __pbn__Search ?? "";
        set => __pbn__Search = value;
    }
    /// <summary>
    /// When this is null, Search reads as "" and is omitted. Setting it to "" causes an empty
    /// search string to be written.
    /// </summary>
    private string __pbn__Search;
    public bool ShouldSerializeSearch() => __pbn__Search != null;
    public void ResetSearch() => __pbn__Search = null;

    [ProtoMember(4)]
    public DateTime From { get; set; }

    [ProtoMember(5)]
    public DateTime To { get; set; }

    #region IExtensible Members

    private IExtension __pbn__extensionData;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
        return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    #endregion
}
