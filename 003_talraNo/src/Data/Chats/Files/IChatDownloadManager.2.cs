/*
 * Reactive contract for tracking, starting and stopping downloads of files attached to chat
 * messages, keyed by profile, chat and message ids, plus a per-chat stream of errors. Upload
 * returns void, unlike the other members, which return observables.
 */
using System;
using System.Reactive;
using _talraNo.Controls;
using _talraNo.Data.Chats.Messages;

namespace _talraNo.Data.Chats.Files;
public interface IChatDownloadManager
{
    IObservable<ChatDownload> TrackFile(string profileGuid, ChatId chatId, ChatMsgId msgId, string fileName,
                                        string link, bool hasPreview);
    IObservable<Unit> StartDownload(string profileGuid, ChatId chatId, ChatMsgId msgId, string fileName, string link);
    IObservable<Unit> StopDownload(string profileGuid, ChatId chatId, ChatMsgId msgId);
    IObservable<Exception> GetErrorsStream(string profileGuid, ChatId chatId);
    void Upload(string profileGuid, ChatId chatId, string filePath, bool isExternalProvider);
}
