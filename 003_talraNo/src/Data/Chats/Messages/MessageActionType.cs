namespace _talraNo.Data.Chats.Messages;

/// <summary>
/// Defines the types of direct actions that can be performed on a chat message.
/// </summary>
public enum MessageActionType
{
    /// <summary>
    /// Start downloading the file attachment associated with the message.
    /// </summary>
    StartDownloading,
    
    /// <summary>
    /// Cancel an in-progress download of the file attachment.
    /// </summary>
    CancelDownloading,
    
    /// <summary>
    /// Open or view the downloaded file attachment.
    /// </summary>
    Open,
}
