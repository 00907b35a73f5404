/*
 * Draft text is keyed by profile guid and chat id: AddOrUpdate sets it, Remove clears it, and
 * GetDraftStream observes it as ChatMsgDraft.
 */
namespace _talraNo.Data.Chats.Messages;

using System;

public interface IDraftMessageStorage
{
    IObservable<ChatMsgDraft> GetDraftStream(string profileGuid, ChatId chatId);
    void Remove(string profileGuid, ChatId chatId);
    void AddOrUpdate(string profileGuid, ChatId chatId, string message);
}
