namespace _talraNo.Data.Chats.Messages;

/// <summary>
/// Represents the current status of a chat file transfer or availability.
/// </summary>
public enum ChatFileStatus
{
    /// <summary>
    /// The local file is prepared and ready to start uploading.
    /// </summary>
    LocalPreparingToUpload = 0,
    
    /// <summary>
    /// The local file is actively being uploaded to the server.
    /// </summary>
    LocalUploading = 1,
    
    /// <summary>
    /// Values are set explicitly, so reordering members changes no number; LocalPreparingToUpload
    /// is 0 and therefore the default.
    /// </summary>
    RemoteUploading = 2,
    
    /// <summary>
    /// The file is available on the remote server.
    /// </summary>
    Remote = 3,
    
    /// <summary>
    /// The file is available locally on the device's file system.
    /// </summary>
    Local = 4,
    
    /// <summary>
    /// The remote file is being downloaded to the local device.
    /// </summary>
    Downloading = 5,
    
    /// <summary>
    /// The file has been deleted or expired on the server.
    /// </summary>
    Deleted = 6,
}
