/*
 * Streams ChatPartyInfo per chat id; it is disposable, so its holder disposes it.
 */
namespace _talraNo.Data.Chats;

using System;
using MyPhone.Notifications;

public interface IPartyInfoRepository : IDisposable
{
    IObservable<ChatPartyInfo> GetChatPartyInfoStream(ChatId chatId);
}
