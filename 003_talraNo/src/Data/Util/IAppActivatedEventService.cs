/*
 * Streams the last protocol activation event and notification activation arguments as string
 * dictionaries.
 */
using _talraNo.Data.Chats.Chats;

namespace _talraNo.Data.Util;

public interface IAppActivatedEventService
{
    IObservable<IAppActivationEvent> LastProtocolEventStream { get; }

    IObservable<IReadOnlyDictionary<string, string>> NotificationActivationStream { get; }
}
