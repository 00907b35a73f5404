namespace _talraNo.Data.Chats.Messages;

/// <summary>
/// Represents the visual or media type of a file attachment within a chat message.
/// </summary>
public enum MessageFileType
{
    /// <summary>
    /// The type of the file is unknown or undetermined.
    /// </summary>
    Unknown,
    
    /// <summary>
    /// The file attachment is an image file (e.g. JPEG, PNG).
    /// </summary>
    Image,
    
    /// <summary>
    /// The file attachment is an audio file (e.g. MP3, M4A).
    /// </summary>
    Audio,
    
    /// <summary>
    /// The file attachment is a video file (e.g. MP4).
    /// </summary>
    Video,
}
