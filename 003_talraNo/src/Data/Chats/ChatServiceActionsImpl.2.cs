/*
 * Sends chat management actions (delete, archive, end, block, take over, transfer) to the server
 * as generic messages. Each public method builds one request and passes it to a Request helper.
 * TransferChat picks the session by profile guid, and the other methods use the session from the
 * profile registry. Both helpers run on a single scheduler, emit one Unit for the first response
 * and then complete.
 */
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Contacts;
using _talraNo.Data.Dialer;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using FontAwesome6;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using Serilog;

namespace _talraNo.Data.Chats;

internal class ChatServiceActionsImpl : IChatServiceActions
{
    private readonly IProfileRegistry _profileRegistry;
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ILogger _logger;

    public ChatServiceActionsImpl(IProfileRegistry profileRegistry, IMyPhoneManager myPhoneManager, ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory)
    {
        _profileRegistry = profileRegistry;
        _myPhoneManager = myPhoneManager;
        _schedulerProvider = schedulerProvider;
        _logger = loggerFactory.Get<ChatServiceActionsImpl>();
    }

    /// <summary>
    /// Deletes one conversation by wrapping its id in a single-element ConversationIds list.
    /// </summary>
    public IObservable<Unit> DelteChat(
        ChatId conversationId)
    {
        return Request(new RequestDeleteChat
        {
            ConversationIds = [conversationId.Value]
        }.ToGm());
    }
    
    /// <summary>
    /// The flag is passed straight through, so false sends IsArchived = false on the same update
    /// request.
    /// </summary>
    public IObservable<Unit> ArchiveChat(
        ChatId conversationId,
        bool archive)
    {
        return Request(new RequestUpdateConversation
        {
            IdConversation = conversationId.Value,
            IsArchived = archive
        }.ToGm());
    }

    public IObservable<Unit> EndChat(
        ChatId conversationId, 
        bool isHandled)
    {
        return Request(new RequestCloseConversation
        {
            IdConversation = conversationId.Value,
            IsHandled = isHandled
        }.ToGm());
    }

    /// <summary>
    /// Blocks an anonymous member for the given minutes (10 by default). With myNumber "101" and
    /// reason "spam", the stored reason is "Blocked by extension 101 from Webclient: spam".
    /// </summary>
    public IObservable<Unit> BlockChat(
        string memberGuid, 
        string myNumber, 
        string reason = "", 
        int minutes = 10)
    {
        return Request(new RequestBlacklistAnonymous
        {
            ForMinutes = minutes, 
            Reason = $"Blocked by extension {myNumber} from Webclient: {reason}", 
            MemberGid = memberGuid
        }.ToGm());
    }

    public IObservable<Unit> TakeOwnership(ChatId conversationId)
    {
        return Request(new RequestAgentTakesOverChat
        {
            IdConversation = conversationId.Value
        }.ToGm());
    }

    public IObservable<Unit> TransferChat(
        string profileGuid, 
        ChatId chatId, 
        ChatParty party)
    {
        // The transfer target is identified only by the extension number taken from party.Value;
        // no other recipient fields are set.
        var request = new RequestTransferChatTo
        {
            IdConversation = chatId.Value,
            Participant = new ChatRecipient
            {

                ExtNumber = party.Value
            }
        };
        
        return Request(profileGuid, request.ToGm());
    }

    #region Helper methods

    private IObservable<Unit> Request(string profileGuid, GenericMessage request)
    {
        return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
            .ObserveOn(_schedulerProvider.Single)
            .SwitchMap(session => session.PerformRequest(request))
            .Take(1)
            .Select(_ => Unit.Default)
            .OnErrorComplete(e => _logger.Warning(e, "Faild to request the chat action"));
    }

    private IObservable<Unit> Request(GenericMessage gm)
    {
        // Any error from looking up the session is also caught by OnErrorComplete below and ends
        // in completion without a Unit.
        return _profileRegistry.GetSessionOrThrowException(_myPhoneManager)
            .ObserveOn(_schedulerProvider.Single)
            .SwitchMap(session => session.PerformRequest(gm))
            .Take(1)
            .Select(_ => Unit.Default)
            .OnErrorComplete(e => _logger.Warning(e, "Faild to request the chat action"));
    }

    #endregion
}
