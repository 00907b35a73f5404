/*
 * Declares where downloads and chat attachments go on disk. The profile and chat attachment
 * methods resolve paths asynchronously. The recording, voicemail and chat download paths are
 * synchronous, return an OperationResult, and take an extension and domain instead of a profile
 * GUID.
 */
using _talraNo.Data.Util;
using _talraNo.Data.Chats;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Util.Wrappers;

namespace _talraNo.Data.Network.Downloads;

public interface IPathProvider
{
    Task<string> GetProfileDownloadsDirPathAsync(string profileGuid, bool create);

    Task<string> GetChatAttachmentPathAsync(string profileGuid, ChatId chatId, ChatMsgId msgId, string fileName);

    Task<string> GetChatAttachmentsDirAsync(string profileGuid, ChatId chatId);

    OperationResult<string> GetRecordingDownloadsPath(string extension, string domain);

    OperationResult<string> GetVMailDownloadsPath(string extension, string domain);

    OperationResult<string> GetChatDownloadsPath(string extension, string domain, ChatId chatId, ChatMsgId msgId,
        string fileName);
}
