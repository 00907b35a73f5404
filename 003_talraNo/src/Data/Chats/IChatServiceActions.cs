/*
 * Chat actions returning observables; apart from TransferChat and BlockChat, members take only a
 * ChatId, with no profile GUID. BlockChat defaults to an empty reason and ten minutes.
 */
using System.Reactive;
using _talraNo.Data.Contacts;

namespace _talraNo.Data.Chats;

public interface IChatServiceActions
{
    IObservable<Unit> DelteChat(ChatId conversationId);
    IObservable<Unit> ArchiveChat(ChatId conversationId, bool archive);
    IObservable<Unit> EndChat(ChatId conversationId, bool isHandled);
    IObservable<Unit> TakeOwnership(ChatId conversationId);
    IObservable<Unit> BlockChat(string memberGuid, string myNumber, string reason = "", int minutes = 10);
    IObservable<Unit> TransferChat(string profileGuid, ChatId chatId, ChatParty party);
}
