/*
 * Path lookups. Profile, chat attachment and Avar paths are async and keyed by profile guid.
 * Recording, VMail, greeting, prompt and chat download paths are synchronous, keyed by extension
 * and domain, and wrapped in OperationResult.
 */
namespace _talraNo.Data.Network.Downloads;

using System.Threading.Tasks;
using _talraNo.Data.Chats;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Util.Wrappers;

public interface IPathProvider
{
    /// <summary>
    /// Only this method has a create flag; the other async paths take none.
    /// </summary>
    Task<string> GetProfileDownloadsDirPathAsync(string profileGuid, bool create);
    Task<string> GetChatAttachmentPathAsync(string profileGuid, ChatId chatId, ChatMsgId msgId, string fileName);
    Task<string> GetChatAttachmentsDirAsync(string profileGuid, ChatId chatId);
    Task<string> GetAvarPathAsync(string profileGuid, string fileName);
    OperationResult<string> GetRecordingDownloadsPath(string extension, string domain, int id);
    OperationResult<string> GetVMailDownloadsPath(string extension, string domain);
    OperationResult<string> GetGreetingsDownloadsPath(string extension, string domain, string fileName);
    OperationResult<string> GetCustomPromptsDownloadsPath(string extension, string domain, string fileName);
    OperationResult<string> GetChatDownloadsPath(string extension, string domain, ChatId chatId, ChatMsgId msgId, string fileName);
}
