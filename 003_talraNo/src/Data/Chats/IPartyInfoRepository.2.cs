using System;
using MyPhone.Notifications;

namespace _talraNo.Data.Chats;

public interface IPartyInfoRepository : IDisposable
{
    /// <summary>
    /// Streams party info for one chat.
    /// </summary>
    IObservable<ChatPartyInfo> GetChatPartyInfoStream(ChatId chatId);
}
