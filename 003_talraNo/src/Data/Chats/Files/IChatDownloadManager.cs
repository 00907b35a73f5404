/*
 * Chat attachment transfers keyed by profile, chat and message: TrackFile streams ChatDownload
 * states, Start and Stop return Unit observables, and DownloadPreview yields a Uri.
 */
namespace _talraNo.Data.Chats.Files;

using System;
using System.Reactive;
using _talraNo.Data.Chats.Messages;

public interface IChatDownloadManager
{
    IObservable<ChatDownload> TrackFile(string profileGuid, ChatId chatId, ChatMsgId msgId, string fileName, string link, bool hasPreview);
    IObservable<Unit> StartDownload(string profileGuid, ChatId chatId, ChatMsgId msgId, string fileName, string link);
    /// <summary>
    /// Stop takes no file name or link, so profile, chat and message id alone select the download.
    /// </summary>
    IObservable<Unit> StopDownload(string profileGuid, ChatId chatId, ChatMsgId msgId);
    IObservable<Exception> GetErrorsStream(string profileGuid, ChatId chatId);
    void Upload(string profileGuid, ChatId chatId, string filePath, bool isExternalProvider);
    IObservable<Uri> DownloadPreview(string profileGuid, ChatId chatId, ChatMsgId msgId, string rawFileName, string fileLink);
}
