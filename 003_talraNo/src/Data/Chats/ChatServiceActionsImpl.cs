/*
 * Sends chat management requests (delete, archive, close, block, take over, transfer) to the phone
 * server. Each public method fills in one request message, wraps it with ToGm and passes it to a
 * private Request overload. That overload gets a session, sends the message on the single
 * scheduler and reduces the first reply to Unit. Failures are logged as warnings rather than
 * handled by each caller.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Contacts;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using Serilog;
using _talraNo.Data.Chats.Messages;

namespace _talraNo.Data.Chats;

internal sealed class ChatServiceActionsImpl : IChatServiceActions
{
    private readonly IProfileRegistry _profileRegistry;
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ILogger _logger;

    public ChatServiceActionsImpl(IProfileRegistry profileRegistry, IMyPhoneManager myPhoneManager,
        ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory)
    {
        _profileRegistry = profileRegistry;
        _myPhoneManager = myPhoneManager;
        _schedulerProvider = schedulerProvider;
        _logger = loggerFactory.Get<ChatServiceActionsImpl>();
    }

    /// <summary>
    /// Wraps the single conversation id in a one-element list, since the delete request carries a
    /// list of ids.
    /// </summary>
    public IObservable<Unit> DelteChat(ChatId conversationId)
    {
        var gm = new RequestDeleteChat
        {
            ConversationIds = [conversationId.Value]
        }.ToGm();

        return Request(gm);
    }
    public IObservable<Unit> ArchiveChat(ChatId conversationId, bool archive)
    {
        var gm = new RequestUpdateConversation
        {
            IdConversation = conversationId.Value,
            IsArchived = archive

        }.ToGm();
        return Request(gm);
    }
    public IObservable<Unit> EndChat(ChatId conversationId, bool isHandled)
    {
        var gm = new RequestCloseConversation
        {
            IdConversation = conversationId.Value,
            IsHandled = isHandled,
        }.ToGm();
        return Request(gm);
    }

    /// <summary>
    /// The reason sent to the server always names the blocking extension; with myNumber 100 and
    /// reason spam it reads "Blocked by extension 100 from Webclient: spam". The default block
    /// lasts 10 minutes.
    /// </summary>
    public IObservable<Unit> BlockChat(string memberGuid, string myNumber, string reason = "", int minutes = 10)
    {
        var gm = new RequestBlacklistAnonymous
        {
            ForMinutes = minutes,
            Reason = "Blocked by extension " + myNumber + " from Webclient: " + reason,
            MemberGid = memberGuid,
        }.ToGm();
        return Request(gm);
    }

    public IObservable<Unit> TakeOwnership(ChatId conversationId)
    {
        var gm = new RequestAgentTakesOverChat
        {
            IdConversation = conversationId.Value
        }.ToGm();
        return Request(gm);

    }
    /// <summary>
    /// Unlike the other actions, transfer goes through the session of the given profile, and the
    /// target party is sent only as an extension number on an otherwise empty recipient.
    /// </summary>
    public IObservable<Unit> TransferChat(string profileGuid, ChatId chatId, ChatParty party)
    {
        var r = new RequestTransferChatTo
        {
            IdConversation = chatId.Value,
            Participant = new ChatRecipient()
            {
                ExtNumber = party.Value,
            }
        };
        return Request(profileGuid, r.ToGm());
    }

    /// <summary>
    /// Uses the connected session for profileGuid. SwitchMap drops a pending request if a new
    /// session arrives, Take(1) keeps just the first reply, and OnErrorComplete receives the error
    /// for the warning log.
    /// </summary>
    private IObservable<Unit> Request(string profileGuid, GenericMessage request)
    {
        return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
            .ObserveOn(_schedulerProvider.Single)
            .SwitchMap(session => session.PerformRequest(request))
            .Take(1)
            .Select(_ => Unit.Default)
            .OnErrorComplete(e => _logger.Warning(e, "Faild to request the chat action"));
    }
    /// <summary>
    /// Same pipeline as the overload above, but the session comes from the profile registry instead
    /// of a named profile.
    /// </summary>
    private IObservable<Unit> Request(GenericMessage gm)
    {
        return _profileRegistry.GetSessionOrThrowException(_myPhoneManager)
            .ObserveOn(_schedulerProvider.Single)
            .SwitchMap((session) => session.PerformRequest(gm))
            .Take(1).Select(_ => Unit.Default)
            .OnErrorComplete(e => _logger.Warning(e, "Faild to request the chat action"));
    }
}
