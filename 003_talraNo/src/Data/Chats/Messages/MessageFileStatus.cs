namespace _talraNo.Data.Chats.Messages;

/// <summary>
/// Represents the life cycle status of a file attachment within a chat message.
/// </summary>
public enum MessageFileStatus
{
    /// <summary>
    /// The file attachment is currently being uploaded.
    /// </summary>
    Uploading,
    
    /// <summary>
    /// The file attachment is successfully available on the server.
    /// </summary>
    Available,
    
    /// <summary>
    /// The file attachment has been removed or expired from the server.
    /// </summary>
    Deleted,
}
