using ProtoBuf;
using System.ComponentModel;

namespace MyPhone.Notifications;

/// <summary>
/// Attachment metadata carried inside ChatMessage and NotificationChatFileProgress.
/// </summary>
[ProtoContract]
public class ChatFile : IExtensible
{
    #region IExtensible Member

    /// <summary>
    /// Keeps undeclared wire fields so newer senders' data survives a round trip.
    /// </summary>
    private IExtension __pbn__extensionData;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
        return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    #endregion

    private string __pbn__FileName;

    [DefaultValue("")]
    [ProtoMember(1)]
    public string FileName
    {
        get => __pbn__FileName ?? "";
        set => __pbn__FileName = value;
    }

    /// <summary>
    /// Determines if the FileName value has been set
    /// </summary>
    public bool ShouldSerializeFileName() => __pbn__FileName != null;

    /// <summary>
    /// Resets the value of the FileName member
    /// </summary>
    public void ResetFileName() => __pbn__FileName = null;

    private string __pbn__FileLink;

    [DefaultValue("")]
    [ProtoMember(2)]
    public string FileLink
    {
        get => __pbn__FileLink ?? "";
        set => __pbn__FileLink = value;
    }

    /// <summary>
    /// Determines if the FileLink value has been set
    /// </summary>
    public bool ShouldSerializeFileLink() => __pbn__FileLink != null;

    /// <summary>
    /// Resets the value of the FileLink member
    /// </summary>
    public void ResetFileLink() => __pbn__FileLink = null;

    /// <summary>
    /// Unset reads as CFUploading, so a file with no state sent looks like it is still uploading.
    /// </summary>
    private ChatFileState? __pbn__FileState;

    [ProtoMember(3)]
    [DefaultValue(ChatFileState.CFUploading)]
    public ChatFileState FileState
    {
        // The fallback must stay equal to the DefaultValue attribute above; if they differ,
        // CFUploading could be skipped on write yet read back as something else.
        get => __pbn__FileState ?? ChatFileState.CFUploading;
        set => __pbn__FileState = value;
    }

    /// <summary>
    /// Determines if the FileState value has been set
    /// </summary>
    public bool ShouldSerializeFileState() => __pbn__FileState != null;

    /// <summary>
    /// Resets the value of the FileState member
    /// </summary>
    public void ResetFileState() => __pbn__FileState = null;

    /// <summary>
    /// Float; unset and 0 both read as 0, which looks like zero progress.
    /// </summary>
    private float? __pbn__Progress;

    [ProtoMember(4)]
    public float Progress
    {
        get => __pbn__Progress ?? default(float);
        set => __pbn__Progress = value;
    }

    /// <summary>
    /// Determines if the Progress value has been set
    /// </summary>
    public bool ShouldSerializeProgress() => __pbn__Progress != null;

    /// <summary>
    /// Resets the value of the Progress member
    /// </summary>
    public void ResetProgress() => __pbn__Progress = null;

    /// <summary>
    /// False means either "no preview" or "not sent"; check ShouldSerializeHasPreview to tell
    /// which.
    /// </summary>
    private bool? __pbn__HasPreview;

    [ProtoMember(5)]
    public bool HasPreview
    {
        get => __pbn__HasPreview ?? default(bool);
        set => __pbn__HasPreview = value;
    }

    /// <summary>
    /// Determines if the HasPreview value has been set
    /// </summary>
    public bool ShouldSerializeHasPreview() => __pbn__HasPreview != null;

    /// <summary>
    /// Resets the value of the HasPreview member
    /// </summary>
    public void ResetHasPreview() => __pbn__HasPreview = null;

    /// <summary>
    /// Unsigned, so the size can never be negative; 0 means unknown or unset.
    /// </summary>
    private ulong? __pbn__FileSize;

    [ProtoMember(6)]
    public ulong FileSize
    {
        get => __pbn__FileSize ?? default(ulong);
        set => __pbn__FileSize = value;
    }

    /// <summary>
    /// Determines if the FileSize value has been set
    /// </summary>
    public bool ShouldSerializeFileSize() => __pbn__FileSize != null;

    /// <summary>
    /// Resets the value of the FileSize member
    /// </summary>
    public void ResetFileSize() => __pbn__FileSize = null;

    /// <summary>
    /// Width and Height read as 0 when unset, for example for non-image files, so guard against
    /// dividing by them.
    /// </summary>
    private int? __pbn__Width;

    [ProtoMember(7)]
    public int Width
    {
        get => __pbn__Width ?? default(int);
        set => __pbn__Width = value;
    }

    /// <summary>
    /// Determines if the Width value has been set
    /// </summary>
    public bool ShouldSerializeWidth() => __pbn__Width != null;

    /// <summary>
    /// Resets the value of the Width member
    /// </summary>
    public void ResetWidth() => __pbn__Width = null;

    private int? __pbn__Height;

    [ProtoMember(8)]
    public int Height
    {
        get => __pbn__Height ?? default(int);
        set => __pbn__Height = value;
    }

    /// <summary>
    /// Determines if the Height value has been set
    /// </summary>
    public bool ShouldSerializeHeight() => __pbn__Height != null;

    /// <summary>
    /// Resets the value of the Height member
    /// </summary>
    public void ResetHeight() => __pbn__Height = null;

    /// <summary>
    /// Unset reads as FTUknown; the enum member is spelled that way and is referenced as is.
    /// </summary>
    private FileType? __pbn__Type;

    [ProtoMember(9)]
    [DefaultValue(FileType.FTUknown)]
    public FileType Type
    {
        get => __pbn__Type ?? FileType.FTUknown;
        set => __pbn__Type = value;
    }

    /// <summary>
    /// Determines if the Type value has been set
    /// </summary>
    public bool ShouldSerializeType() => __pbn__Type != null;

    /// <summary>
    /// Resets the value of the Type member
    /// </summary>
    public void ResetType() => __pbn__Type = null;

    private string __pbn__Format;

    [DefaultValue("")]
    [ProtoMember(10)]
    public string Format
    {
        get => __pbn__Format ?? "";
        set => __pbn__Format = value;
    }

    /// <summary>
    /// Determines if the Format value has been set
    /// </summary>
    public bool ShouldSerializeFormat() => __pbn__Format != null;

    /// <summary>
    /// Resets the value of the Format member
    /// </summary>
    public void ResetFormat() => __pbn__Format = null;

    /// <summary>
    /// Milliseconds as int; for example 90 s is 90000. Unset reads as 0.
    /// </summary>
    private int? __pbn__DurationMs;

    [ProtoMember(11)]
    public int DurationMs
    {
        get => __pbn__DurationMs ?? default(int);
        set => __pbn__DurationMs = value;
    }

    /// <summary>
    /// Determines if the DurationMs value has been set
    /// </summary>
    public bool ShouldSerializeDurationMs() => __pbn__DurationMs != null;

    /// <summary>
    /// Resets the value of the DurationMs member
    /// </summary>
    public void ResetDurationMs() => __pbn__DurationMs = null;
}

/// <summary>
/// Upload progress notice for a message's attachment, keyed by message Id and conversation.
/// </summary>
[ProtoContract]
public class NotificationChatFileProgress : IExtensible
{
    #region IExtensible Member

    private IExtension __pbn__extensionData;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
        return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    #endregion

    private int? __pbn__Id;

    /// <summary>
    /// ID of our message
    /// </summary>
    [ProtoMember(1)]
    public int Id
    {
        get => __pbn__Id ?? default(int);
        set => __pbn__Id = value;
    }

    /// <summary>
    /// Determines if the Id value has been set
    /// </summary>
    public bool ShouldSerializeId() => __pbn__Id != null;

    /// <summary>
    /// Resets the value of the Id member
    /// </summary>
    public void ResetId() => __pbn__Id = null;

    private string __pbn__Party;

    [DefaultValue("")]
    [System.Obsolete]
    [ProtoMember(2)]
    public string Party
    {
        get => __pbn__Party ?? "";
        set => __pbn__Party = value;
    }

    /// <summary>
    /// Determines if the Party value has been set
    /// </summary>
    public bool ShouldSerializeParty() => __pbn__Party != null;

    /// <summary>
    /// Resets the value of the Party member
    /// </summary>
    public void ResetParty() => __pbn__Party = null;

    /// <summary>
    /// Carries the current FileState and Progress; null if the sender omitted it.
    /// </summary>
    [ProtoMember(3)]
    public ChatFile File { get; set; }

    private int? __pbn__IdConversation;

    [ProtoMember(4)]
    public int IdConversation
    {
        get => __pbn__IdConversation ?? default(int);
        set => __pbn__IdConversation = value;
    }

    /// <summary>
    /// Determines if the IdConversation value has been set
    /// </summary>
    public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;

    /// <summary>
    /// Resets the value of the IdConversation member
    /// </summary>
    public void ResetIdConversation() => __pbn__IdConversation = null;
}
