using System;

namespace _talraNo.Data.Chats.Messages
{
    /// <summary>
    /// Stores unsent chat text per profile and chat.
    /// </summary>
    public interface IDraftMessageStorage
    {
        IObservable<ChatMsgDraft> GetDraftStream(string profileGuid, ChatId chatId);

        void Remove(string profileGuid, ChatId chatId);

        void AddOrUpdate(string profileGuid, ChatId chatId, string message);
    }
}
