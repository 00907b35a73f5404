using System.Reactive.Linq;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using Serilog;

namespace _talraNo.Data.Chats;

/// <summary>
/// Unread chats of the active profile: asked for when its session connects and again whenever a
/// chat message, a conversation change or a removal is pushed.
/// </summary>
internal sealed class ChatNotificationsManagerImpl : IChatNotificationsManager
{
    public ChatNotificationsManagerImpl(IProfileRegistry profileRegistry, IMyPhoneManager myPhoneManager,
        ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory)
    {
        var logger = loggerFactory.Get<ChatNotificationsManagerImpl>();
        UnreadPartiesStream = profileRegistry.GetActiveProfileGuidStream()
            .SwitchMap(profileGuid => string.IsNullOrEmpty(profileGuid)
                ? Observable.Return<IMyPhoneSession?>(null)
                : myPhoneManager.ConnectedSessionOrNullStream(profileGuid))
            .SwitchMap(session => session == null
                ? Observable.Return<IReadOnlyList<UnreadMessages>>(ReadOnlyList<UnreadMessages>.Empty)
                : session.ChannelStream
                    .Where(gm => gm.MyChatMessages != null || gm.ConversationInfo != null || gm.ConversationRemoved != null)
                    .Select(_ => System.Reactive.Unit.Default)
                    .StartWith(System.Reactive.Unit.Default)
                    .Throttle(TimeSpan.FromMilliseconds(100), schedulerProvider.Single)
                    .SwitchMap(_ => session.PerformRequest(new RequestUnreadMessagesCount().ToGm()).Take(1))
                    .Select(gm => (IReadOnlyList<UnreadMessages>)(gm.UnreadMessagesCount?.Items ?? [])
                        .Select(p => new UnreadMessages(new ChatId(p.IdConversation), p.IsArchived, p.Count))
                        .ToReadOnlyList())
                    .OnErrorReturnItem(ReadOnlyList<UnreadMessages>.Empty, e => logger.Warning(e, "Failed to get unread chats")))
            .Replay(1)
            .RefCount();

        UnreadConversationsCounterStream = UnreadPartiesStream
            .Select(parties => parties.Count(p => p.Count > 0 && !p.IsArchived))
            .DistinctUntilChanged();
    }

    public IObservable<int> UnreadConversationsCounterStream { get; }
    public IObservable<IReadOnlyList<UnreadMessages>> UnreadPartiesStream { get; }
}
