/*
 * Streams the count of unread conversations and the unread messages per party.
 */
using System.Collections.Generic;

namespace _talraNo.Data.Chats;

public interface IChatNotificationsManager
{
    IObservable<int> UnreadConversationsCounterStream { get; }
    IObservable<IReadOnlyList<UnreadMessages>> UnreadPartiesStream { get; }
}
