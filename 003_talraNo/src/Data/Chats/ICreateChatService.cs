/*
 * Creates a chat from CreateChatParameters; the Unit result carries no data.
 */
namespace _talraNo.Data.Chats;

using System;
using System.Reactive;

public interface ICreateChatService
{
    IObservable<Unit> CreateChat(CreateChatParameters chatCommandParameters);
}
