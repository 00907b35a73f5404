using System;
using DynamicData;

namespace _talraNo.Data.Chats.Messages;

/// <summary>
/// Disposable, so owners must dispose of it when the chat view closes.
/// </summary>
public interface IChatMessagesSource : IDisposable
{
    IObservableCache<IChatMessage, ChatMsgId> Messages { get; }
    /// <summary>
    /// Loads older messages into the cache; the results show up through Messages.
    /// </summary>
    void LoadMore();
}
