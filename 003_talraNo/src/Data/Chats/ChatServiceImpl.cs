using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Linq;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using _talraNo.Controls;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Contacts;
using _talraNo.Data.Dialer;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using ReactiveUI;
using Serilog;
using ChatMessage = MyPhone.Notifications.ChatMessage;
using Message = _talraNo.Data.Chats.Messages.Message;

namespace _talraNo.Data.Chats;

/// <summary>
/// The chat service over the profile's MyPhone session: each call sends one request and reads its
/// reply; the streams read the session's pushes (MyChatMessages, ConversationInfo,
/// ConversationRemoved, typing, message status and changes).
/// </summary>
internal sealed class ChatServiceImpl : IChatService
{
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly INumberSanitizer _numberSanitizer;
    private readonly IAvatarsRepository _avatarsRepository;
    private readonly ILogger _logger;

    public ChatServiceImpl(IMyPhoneManager myPhoneManager, ISchedulerProvider schedulerProvider,
        INumberSanitizer numberSanitizer, IAvatarsRepository avatarsRepository, ILoggerFactory loggerFactory)
    {
        _myPhoneManager = myPhoneManager;
        _schedulerProvider = schedulerProvider;
        _numberSanitizer = numberSanitizer;
        _avatarsRepository = avatarsRepository;
        _logger = loggerFactory.Get<ChatServiceImpl>();
    }

    private IObservable<IMyPhoneSession> Session(string profileGuid) =>
        _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid).Take(1);

    private IObservable<GenericMessage> Request(string profileGuid, GenericMessage gm) =>
        Session(profileGuid).SelectMany(session => session.PerformRequest(gm).Take(1));

    private IObservable<GenericMessage> Pushes(string profileGuid) =>
        _myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
            .Select(session => session?.ChannelStream ?? Observable.Empty<GenericMessage>())
            .Switch();

    public IObservable<ChatInfo> CreateChatConversation(string profileGuid, ChatParty party, string publicName = "") =>
        Request(profileGuid, new RequestCreateConversation { Party = party.Value, PublicName = publicName }.ToGm())
            .SelectMany(gm => ToChatInfo(profileGuid, gm, null));

    /// <summary>
    /// The conversation is made with the first party; the others join it as participants.
    /// </summary>
    public IObservable<ChatInfo> CreateChatConversation(string profileGuid, IEnumerable<ChatParty> parties, string publicName = "")
    {
        var list = parties.ToList();
        return CreateChatConversation(profileGuid, list[0], publicName)
            .SelectMany(chat => list.Count == 1
                ? Observable.Return(chat)
                : ChangeParticipants(profileGuid, chat.Id, list.Skip(1).Select(p => (p.Number, p.Bridge)),
                        Array.Empty<ParticipantId>())
                    .SelectMany(_ => GetChatInfo(profileGuid, chat.Id, null)));
    }

    public IObservable<ChatInfo> GetChatInfo(string profileGuid, ChatId chatId, ChatMessage? lastMessage = null) =>
        Request(profileGuid, new RequestCreateConversation { IdConversation = chatId.Value }.ToGm())
            .SelectMany(gm => ToChatInfo(profileGuid, gm, lastMessage));

    private IObservable<ChatInfo> ToChatInfo(string profileGuid, GenericMessage gm, ChatMessage? lastMessage)
    {
        var conversation = gm.ConversationInfo?.Conversation ?? throw new Exception("Response does not contain ConversationInfo");
        return Session(profileGuid)
            .SelectMany(session => session.State.MyInfoStream.WhereNotNull().Take(1))
            .SelectMany(myInfo => CreateChatSourceItem(profileGuid, lastMessage, conversation, myInfo.Number));
    }

    /// <summary>
    /// Follows one chat: a pushed ConversationInfo for it replaces its fields, a pushed message
    /// becomes its last message.
    /// </summary>
    public IObservable<ChatInfo> GetChatInfoStream(string profileGuid, ChatInfo chatInfo)
    {
        var pushes = Pushes(profileGuid);
        var infoUpdates = pushes
            .Select(gm => gm.ConversationInfo?.Conversation)
            .Where(c => c != null && c.IdConversation == chatInfo.Id.Value)
            .Select(c => Observable.Return(chatInfo)
                .SelectMany(_ => Session(profileGuid).SelectMany(s => s.State.MyInfoStream.WhereNotNull().Take(1)))
                .SelectMany(myInfo => CreateChatSourceItem(profileGuid, null, c, myInfo.Number)))
            .Concat()
            .Select(info => (IChatItemUpdate)new IChatItemUpdate.ConversationInfoUpdate(info));
        var messageUpdates = pushes
            .SelectMany(gm => gm.MyChatMessages?.Messages ?? Enumerable.Empty<ChatMessage>())
            .Where(m => m.IdConversation == chatInfo.Id.Value)
            .Select(m => (IChatItemUpdate)new IChatItemUpdate.ChatMessageUpdate(ToMessage(m)));
        return infoUpdates.Merge(messageUpdates)
            .Scan(chatInfo, (acc, update) => update.ApplyUpdate(acc))
            .StartWith(chatInfo);
    }

    public IObservable<ChatInfo> CreateChatSourceItem(string profileGuid, ChatMessage chatMessage, ChatPartyInfo partyInfo, string myNumber)
    {
        var participants = partyInfo.Recipients
            .Select(r => ChatParticipant.Create(r, myNumber, _numberSanitizer))
            .ToReadOnlyList();
        return Observable.Return(ChatInfo.Create(profileGuid, partyInfo, participants,
            chatMessage == null ? null : ToMessage(chatMessage)));
    }

    /// <summary>
    /// A page of count messages before fromMsg (the newest page when fromMsg is 0).
    /// </summary>
    public IObservable<ReadOnlyList<Message>> GetChatMessages(string profileGuid, ChatId chatId, ChatMsgId fromMsg, int count) =>
        Request(profileGuid, new RequestGetMyLastMessages
            {
                IdConversation = chatId.Value,
                StartFromId = fromMsg.Value,
                Count = count,
            }.ToGm())
            .Select(gm => (gm.MyChatMessages?.Messages ?? new List<ChatMessage>())
                .Select(ToMessage)
                .ToReadOnlyList());

    public IObservable<Unit> SendTextMessage(string profileGuid, ChatId chatId, string messageText) =>
        Request(profileGuid, new RequestSendChatMessageToConversation
            {
                IdConversation = chatId.Value,
                Message = messageText,
            }.ToGm())
            .Select(_ => Unit.Default);

    public IObservable<IChatMsgUpdate> GetMessageUpdatesStream(string profileGuid, ChatId chatId) =>
        Pushes(profileGuid)
            .Select(gm => gm.ChatMessageChanged)
            .Where(c => c != null && c.IdConversation == chatId.Value)
            .Select(c => (IChatMsgUpdate)new IChatMsgUpdate.MessageChange(new ChatMsgId(c.IdMessage), c.Message,
                c.EditedAt == null || c.EditedAt.IsEmpty() ? null : c.EditedAt.ToDateTime()))
            .Merge(Pushes(profileGuid)
                .Select(gm => gm.ChatFileProgress)
                .Where(p => p?.File != null && p.IdConversation == chatId.Value)
                .Select(p => (IChatMsgUpdate)new IChatMsgUpdate.ChatFileUpdate(new ChatMsgId(p.Id), MessageFile.Create(p.File))));

    public Message ApplyMsgUpdate(Message message, IChatMsgUpdate update) => update switch
    {
        IChatMsgUpdate.MessageChange change when change.MsgId == message.Id =>
            message with { Text = change.Text ?? message.Text, EditTime = change.EditedTime ?? message.EditTime },
        IChatMsgUpdate.ChatFileUpdate file when file.MsgId == message.Id => message with { File = file.MessageFile },
        _ => message,
    };

    public IObservable<ImmutableList<Message>> GetNewMessagesStream(string profileGuid, ChatId chatId) =>
        Pushes(profileGuid)
            .Select(gm => (gm.MyChatMessages?.Messages ?? new List<ChatMessage>())
                .Where(m => m.IdConversation == chatId.Value)
                .Select(ToMessage)
                .ToImmutableList())
            .Where(list => list.Count > 0);

    public IObservable<ReadOnlyList<ChatProvider>> GetChatProvidersStream(string profileGuid) =>
        _myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
            .Select(session => session == null
                ? Observable.Return<ResponseAvailableProviders?>(null)
                : session.State.ChatProvidersStream)
            .Switch()
            .Select(response => (response?.Providers ?? new List<ProviderInfo>())
                .Select(p => new ChatProvider(ChatProviderType.Sms, p.InstanceName, p.ExternalNumber,
                    p.EncodedProvider, p.LocalIcon, p.LocalLogo))
                .ToReadOnlyList());

    public IObservable<IDrawableSource> GetProviderImage(string profileGuid, IChatProvider chatProvider) =>
        GetChatProvidersStream(profileGuid)
            .Select(providers => providers.FirstOrDefault(p => chatProvider is IChatProvider.BridgeChatProvider bridge
                ? p.Bridge == bridge.Bridge
                : chatProvider is IChatProvider.TrunkChatProvider trunk && p.Number == trunk.ExternalNumber))
            .Select(provider => provider?.IconUrl.ToUri())
            .DistinctUntilChanged()
            .Select(iconUrl => iconUrl == null
                ? Observable.Return<IDrawableSource>(null)
                : _avatarsRepository.GetAvatar(profileGuid, iconUrl, true)
                    .Select(path => string.IsNullOrEmpty(path) ? null : (IDrawableSource)new IDrawableSource.FilePath(path)))
            .Switch();

    public IObservable<Unit> MarkAsRead(string profileGuid, ChatId chatId, IEnumerable<ChatMsgId> msgId) =>
        Request(profileGuid, new RequestSetChatReceived { Items = msgId.Select(id => id.Value).ToArray() }.ToGm())
            .Select(_ => Unit.Default);

    public IObservable<Unit> GetChatCloseStream(string profileGuid, ChatId chatId) =>
        Pushes(profileGuid)
            .Where(gm => gm.ConversationInfo?.Conversation is { } c && c.IdConversation == chatId.Value
                         && c.ShouldSerializeCloseReason())
            .Select(_ => Unit.Default);

    public IObservable<ChatId> GetChatDeleteEventStream(string profileGuid) =>
        Pushes(profileGuid)
            .Where(gm => gm.ConversationRemoved != null)
            .Select(gm => new ChatId(gm.ConversationRemoved.IdConversation));

    public IObservable<bool> GetChatAllowedStream(string profileGuid) =>
        _myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
            .Select(session => session == null
                ? Observable.Return(false)
                : session.State.SystemParametersStream.Select(p => p?.ChatIsEnabled == true))
            .Switch()
            .DistinctUntilChanged();

    /// <summary>
    /// The server makes the message and answers with it; its file link is where the file goes.
    /// </summary>
    public IObservable<(ChatMsgId, string)> GetUploadLink(string profileGuid, ChatId chatId, string fileName,
        string messageText, ChatMsgId? replyOnMsgId) =>
        Request(profileGuid, new RequestSendChatFile
            {
                IdConversation = chatId.Value,
                Name = fileName,
                Message = messageText,
                ReplyOnIdMessage = replyOnMsgId?.Value ?? 0,
            }.ToGm())
            .Select(gm => gm.MyChatMessages?.Messages.FirstOrDefault(m => m.File != null)
                          ?? throw new Exception("Response does not contain the file message"))
            .Select(m => (new ChatMsgId(m.Id), m.File.FileLink));

    public IObservable<Unit> ChangeParticipants(string profileGuid, ChatId chatId,
        IEnumerable<(string number, string name)> numbers, IEnumerable<ParticipantId> participantsToRemove)
    {
        var request = new RequestUpdateConversation { IdConversation = chatId.Value };
        // The callers pass each extension's number and the bridge it is reached over.
        request.ParticipantUpdates.AddRange(numbers.Select(n => new ChatRecipientEx
        {
            Recipient = new ChatRecipient { ExtNumber = n.number, BridgeNumber = n.name },
        }));
        request.ParticipantUpdates.AddRange(participantsToRemove.Select(id => new ChatRecipientEx
        {
            Recipient = new ChatRecipient { IdRecipient = id.Value },
            IsRemoved = true,
        }));
        return Request(profileGuid, request.ToGm()).Select(_ => Unit.Default);
    }

    public IObservable<ParticipantId> GetIsTypingStream(string profileGuid, ChatId chatId) =>
        Pushes(profileGuid)
            .Where(gm => gm.UserTypingChat is { } t && t.IdConversation == chatId.Value)
            .Select(gm => new ParticipantId(gm.UserTypingChat.IdRecipient));

    public IObservable<bool> SupportsTransferToQueues(string profileGuid) =>
        Session(profileGuid).Select(session => session.Capabilities.CanTransferChatsToQueues);

    public IObservable<Unit> TransferChat(string profileGuid, ChatId chatId, ChatParty party) =>
        Request(profileGuid, new RequestTransferChatTo
            {
                IdConversation = chatId.Value,
                Participant = new ChatRecipient { ExtNumber = party.Value },
            }.ToGm())
            .Select(_ => Unit.Default);

    public IObservable<Unit> NotifyTyping(string profileGUid, ChatId chatId) =>
        Request(profileGUid, new ChatTyping { IdConversation = chatId.Value }.ToGm())
            .Select(_ => Unit.Default);

    /// <summary>
    /// An SMS goes through a provider: true with the sanitized number when the profile has one.
    /// </summary>
    public IObservable<(bool IsValid, string FormattedPhoneNumber)> CanSendSmsToNumber(string profileGuid, string number) =>
        GetChatProvidersStream(profileGuid)
            .Take(1)
            .Select(providers => (providers.Count > 0, _numberSanitizer.SanitizeNumber(number)));

    public IObservable<Unit> ForwardMessages(string profileGuid, ChatId chatId, IEnumerable<ChatMsgId> chatMsgIds) =>
        chatMsgIds.ToObservable()
            .Select(id => Request(profileGuid, new RequestForwardChatMessage
            {
                SrcIdMessage = id.Value,
                DstIdConversation = chatId.Value,
            }.ToGm()))
            .Concat()
            .LastOrDefaultAsync()
            .Select(_ => Unit.Default);

    private static Message ToMessage(ChatMessage m) => new(
        new ChatMsgId(m.Id),
        new ChatId(m.IdConversation),
        m.Message ?? string.Empty,
        m.Time == null || m.Time.IsEmpty() ? System.DateTime.UtcNow : m.Time.ToDateTime(),
        m.EditedAt == null || m.EditedAt.IsEmpty() ? null : m.EditedAt.ToDateTime(),
        m.IsNew,
        m.MessageType.ToMessageType(),
        m.File == null ? null : MessageFile.Create(m.File),
        m.Recipients.Select(r => new Recipient(new ParticipantId(r.IdRecipient), r.GetDeliveryStatus(), r.IsSender))
            .ToReadOnlyList(),
        m.Param);
}
