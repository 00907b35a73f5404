/*
 * Messages sit in a DynamicData cache keyed by ChatMsgId; LoadMore returns nothing.
 */
namespace _talraNo.Data.Chats.Messages;

using System;
using DynamicData;

public interface IChatMessagesSource : IDisposable
{
    IObservableCache<IChatMessage, ChatMsgId> Messages { get; }
    void LoadMore();
}
