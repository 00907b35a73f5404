/*
 * Keeps a live, paged cache of one chat's messages and exposes each one as a display message that
 * refreshes when the message, its file download, the participant list or the server address
 * changes. Raw messages enter a keyed cache from two sources: pages requested through LoadMore and
 * batches pushed by the chat service. Both sources pass through one command queue that runs a
 * single command at a time. Each cached message is then turned into its own stream that folds in
 * updates, tracks any attached file and converts the result into a text, file or image message.
 * Dispose tears down every subscription held in the shared composite.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData;
using Serilog;
using _talraNo.Data.Chats.Files;
using _talraNo.Data.Contacts;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;

namespace _talraNo.Data.Chats.Messages;

public sealed class ChatMessagesSource : IDisposable, IChatMessagesSource
{
    /// <summary>
    /// Commands fed into the serialized queue built in the constructor; the switch there handles
    /// LoadMore and NewMessage.
    /// </summary>
    private interface ICmd
    {
        public record struct LoadMore : ICmd;
        public record NewMessage(ImmutableList<Message> NewMessages) : ICmd;
        public record struct RemoveMessage : ICmd;
    }

    private readonly IMyPhoneManager _manager;
    private readonly IChatService _chatService;
    private readonly ILocalizationService _localizationService;
    private readonly IChatDownloadManager _downloadManager;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ILogger _logger;
    private readonly CompositeDisposable _subscriptions = new CompositeDisposable();
    private readonly string _profileGuid;
    private ChatId _chatId;

    private readonly InstanceCounter<ChatMessagesSource> _instanceCounter = new(); 
    private readonly Subject<Unit> _loadMoreSubj = new();
    /// <summary>
    /// Keyed by message Id, so a message delivered by both a page load and a push is replaced on
    /// AddOrUpdate rather than duplicated.
    /// </summary>
    private readonly SourceCache<Message, ChatMsgId> _msgs = new(msg => msg.Id);
    /// <summary>
    /// Starts at the default ChatMsgId and is moved only by RequestNextPage.
    /// </summary>
    private ChatMsgId _currentOffset;
    private const int PAGE_SIZE = 100;

    public ChatMessagesSource(
        string profileGuid,
        ChatId chatId,
        IObservable<ChatInfo> chatInfoStream,
        IMyPhoneManager manager,
        IChatService chatService,
        ILoggerFactory loggerFactory,
        IChatDownloadManager downloadManager,
        ISchedulerProvider schedulerProvider,
        ILocalizationService localizationService)
    {
        _manager = manager;
        _chatService = chatService;
        _downloadManager = downloadManager;
        _localizationService = localizationService;
        _schedulerProvider = schedulerProvider;
        _profileGuid = profileGuid;
        _chatId = chatId;
        _logger = loggerFactory.Get<ChatMessagesSource>();

        _instanceCounter.DisposeWith(_subscriptions);

        // Replay(1).RefCount shares one upstream subscription across every per-message stream and
        // hands each new subscriber the latest value at once.
        var chatParticipantsStream = chatInfoStream
            .Select(chatInfo => chatInfo.ChatSourceParticipants)
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount();

        // Null while no session is connected; a null address makes every message's file info null.
        var baseUriStream = _manager
            .ConnectedSessionOrNullStream(_profileGuid)
            .Select(session => session?.ServerUri)
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount();

        var msgUpdatesStream = _chatService
            .GetMessageUpdatesStream(_profileGuid, chatId)
            .Replay(1)
            .RefCount();

        // Each cached message is mapped to its own stream, and the cache entry is replaced
        // whenever that stream emits; the resulting cache is disposable, hence its registration
        // below.
        Messages = _msgs
            .Connect()
            .TransformOnObservable(msg => GetMSG(msg, chatParticipantsStream, baseUriStream, msgUpdatesStream))
            .AsObservableCache();
        _subscriptions.Add(Messages);

        IObservable<ICmd> loadMoreCmds = _loadMoreSubj.Select(_ => (ICmd)new ICmd.LoadMore());
        
        IObservable<ICmd> newMessagesCmds = _chatService.GetNewMessagesStream(_profileGuid, chatId)
            .Select(newMsg => new ICmd.NewMessage(newMsg));
        
        // ConcatMap runs commands one after another in arrival order, so page loads and pushed
        // batches never edit _msgs at the same time and each page reads the offset left by the
        // previous one.
        _ = loadMoreCmds.Merge(newMessagesCmds)
            .ConcatMap(cmd =>
            {
                IObservable<Unit> hmm = cmd switch
                {
                    ICmd.LoadMore _ => RequestNextPage(),
                    ICmd.NewMessage c => AddNewMessages(c.NewMessages),
                    _ => throw new ArgumentOutOfRangeException(nameof(cmd))
                };
                // A failing command is logged and treated as completed, so later commands still
                // run.
                return hmm.OnErrorComplete(e =>
                {
                    _logger.Error(e, "Cmd {ChatMessageSourceCmd} failed", cmd);
                });
            })
            .Subscribe()
            .DisposeWith(_subscriptions);
    }

    /// <summary>
    /// Wrapped as a single-value observable so it fits the same queue as page requests.
    /// </summary>
    private IObservable<Unit> AddNewMessages(ImmutableList<Message> newMessages) =>
        RxExtensions.SingleFromAction(() =>
        {
            _msgs.Edit(updater => { updater.AddOrUpdate(newMessages); });
            return Unit.Default;
        });

    public IObservableCache<IChatMessage, ChatMsgId> Messages { get; }

    public void LoadMore()
    {
        // Only enqueues a request; each call queues one more page load.
        _loadMoreSubj.OnNext(Unit.Default);
    }

    public void Dispose()
    {
        // Disposes the message cache, the command queue subscription and the instance counter
        // together.
        _subscriptions.Clear();
    }

    private IObservable<IChatMessage> GetMSG(
        Message message,
        IObservable<IReadOnlyList<ChatParticipant>> participantsStream,
        IObservable<Uri?> baseUriStream,
        IObservable<IChatMsgUpdate> msgUpdatesStream)
    {
        // Updates for this message are folded onto the original with ApplyMsgUpdate, and the
        // original is emitted first, so subscribers see a value before any update arrives.
        var messageStream = msgUpdatesStream
            .Where(upd => upd.CanApplyTo(message.Id))
            .Scan(message, _chatService.ApplyMsgUpdate)
            .StartWith(message)
            .DistinctUntilChanged()
            .Do(msg => { _logger.Debug("Raw msg {RawMessage}", msg); })
            .Replay(1)
            .RefCount();

        // SwitchMap drops any file tracking for the previous address whenever the address changes
        // and starts over with the new one.
        var fileInfoStream = baseUriStream
            .SwitchMap(baseUri =>
            {
                if (baseUri is null)
                    return Observable.Return<FileInfo?>(null);
                var msgFileStream = messageStream
                    .Select(c => c.File);

                // Tracking restarts only when name, URI or preview flag changes; a change in Size
                // alone keeps the current download.
                var chatDownloadStream = msgFileStream
                    .DistinctUntilChanged(file => (file?.Name, file?.Uri, file?.HasPreview))
                    .SwitchMap(file => file is not null
                        ? _downloadManager.TrackFile(_profileGuid, _chatId, message.Id, file.Name, file.Uri,
                            file.HasPreview)
                        : Observable.Return<ChatDownload?>(null))
                    .DistinctUntilChanged();

                var fileInfoStream = msgFileStream
                    .CombineLatest(
                        chatDownloadStream,
                        (file, chatDownload) =>
                        {
                            if (file is null || chatDownload is null)
                                return null;

                            // Downloading takes precedence; otherwise a non-empty Path means Local
                            // and anything else Remote. For example, IsDownloading false with a
                            // non-empty Path gives Local.
                            var status = chatDownload!.IsDownloading
                                ? ChatFileStatus.Downloading
                                : chatDownload.Path.IsNotEmpty()
                                    ? ChatFileStatus.Local
                                    : ChatFileStatus.Remote;
                            return new FileInfo(
                                file!.Name,
                                file.Uri,
                                file.HasPreview,
                                chatDownload.PreviewPath,
                                chatDownload.Path,
                                (long)file.Size,
                                status);
                        });
                return fileInfoStream.DistinctUntilChanged();
            })
            .DistinctUntilChanged();

        // CombineLatest emits only after all three inputs have produced a value; Convert returns
        // an observable, and Switch follows the most recent one.
        return messageStream
            .CombineLatest(
                fileInfoStream,
                participantsStream,
                Convert)
            .Switch()
            .DistinctUntilChanged()
            .Do(msg => { _logger.Debug("MSG - {ChatMessage}", msg); });
    }

    private IObservable<IChatMessage> Convert(Message msg, FileInfo? fileInfo,
        IReadOnlyList<ChatParticipant> participants)
    {
        // When the message names a sender, that sender must appear in the participant list;
        // otherwise Convert throws, which surfaces as an error on this message's stream.
        var sender = msg.Recipients.FirstOrDefault(r => r.IsSender);
        ChatParticipant? senderParticipant = null;
        if (sender is not null)
        {
            senderParticipant =
                participants.FirstOrDefault(participant => participant.Id == sender.Id) ??
                throw new Exception("Sender not found");
        }

        // Deleted text is swapped for a localized notice only when the sender is known; otherwise
        // the stored text is kept.
        var displayText = msg.IsDeleted && senderParticipant is not null
            ? GetDeletedMsgText(senderParticipant.IsMe)
            : msg.Text;

        var recipients = msg.Recipients.Where(x => !x.IsSender);

        var msgDeliveryStatus = GetDeliveryStatus(msg, recipients);

        // Messages sent by the current user never get the new-message marker.
        var newMsgMarker = msg.IsNew && (senderParticipant is null || !senderParticipant.IsMe);

        // The current user's own messages get an empty name; others fall back from the contact
        // display name to the participant name to empty.
        var senderName = senderParticipant?.IsMe == true
            ? string.Empty
            : senderParticipant?.Contact?.GetDisplayName(false) ?? senderParticipant?.Name ?? string.Empty;

        var msgInfo = new MessageInfo(
            msg.Id,
            msg.ChatId,
            msg.Time,
            sender?.Id,
            senderName,
            senderParticipant?.Contact,
            displayText,
            msgDeliveryStatus,
            senderParticipant?.IsMe ?? false,
            newMsgMarker,
            msg.EditTime,
            msg.IsDeleted,
            false,
            msg.Type == MessageType.Normal,
            msg.Type == MessageType.Whisper);

        // A deleted message is always shown as text, even if it carries a file.
        if (msg.IsDeleted)
            return Observable.Return(new IChatMessage.Text(msgInfo));

        if (msg.File is not null && fileInfo is not null)
            return GetFileMessage(msg, msgInfo, fileInfo);

        return Observable.Return(new IChatMessage.Text(msgInfo));
    }

    private static DeliveryStatus GetDeliveryStatus(Message msg, IEnumerable<Recipient> recipients)
    {
        if (MessagesExt.IsSystem(msg.Type))
            return DeliveryStatus.None;

        // System messages and messages with no non-sender recipients get None; otherwise the
        // smallest status among recipients is used. For example, recipients with statuses ordered
        // 1 and 3 give 1.
        return recipients.None() ? DeliveryStatus.None : recipients.Min(x => x.DeliveryStatus);
    }

    private string GetDeletedMsgText(bool isMine)
    {
        var key = isMine ? "t_YouDeletedMessage/Text" : "t_MessageWasDeleted/Text";
        return _localizationService.GetString(key);
    }

    private static IObservable<IChatMessage> GetFileMessage(Message msg, MessageInfo msgInfo, FileInfo fileInfo)
    {
        if (msg.File is null)
            throw new ArgumentException("Must have non-empty file field");

        // A file with a preview becomes an image message that points at the local preview path.
        if (msg.File.HasPreview)
            return Observable.Return(new IChatMessage.Image(msgInfo, fileInfo, fileInfo.LocalPreviewPath.ToUri()));

        return Observable.Return(new IChatMessage.File(msgInfo, fileInfo));
    }

    private IObservable<Unit> RequestNextPage()
    {
        // Fetches up to PAGE_SIZE messages from the current offset; the result is mapped to Unit
        // so the queue can wait for the request to finish before starting the next command.
        return _chatService.GetChatMessages(_profileGuid, _chatId, _currentOffset, PAGE_SIZE)
            .Do(messages =>
            {
                _msgs.Edit(editor => { editor.AddOrUpdate(messages); });
                // The next page starts before the oldest message of this one; an empty page keeps
                // the offset.
                if (messages.Count > 0)
                    _currentOffset = messages.Min(m => m.Id);
            })
            .Select(_ => Unit.Default);
    }
}
