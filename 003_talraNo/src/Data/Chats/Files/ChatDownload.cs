using _talraNo.Data.Chats.Messages;

namespace _talraNo.Data.Chats.Files;

/// <summary>
/// Where one message's attachment stands locally: the preview and file paths once downloaded
/// (empty before), and whether a download is running.
/// </summary>
public record ChatDownload(string ProfileGuid, ChatId ChatId, ChatMsgId MsgId, string PreviewPath, string Path,
    bool IsDownloading);
