/*
 * Record describing a message's attached file, holding its server URL, local paths, size and
 * status.
 */
namespace _talraNo.Data.Chats.Messages;

public record FileInfo(string Name, 
    string FileUrl, 
    bool HasPreview,
    string LocalPreviewPath,
    string LocalPath,
    long Size,
    ChatFileStatus Status);
