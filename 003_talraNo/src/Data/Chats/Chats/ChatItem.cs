using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Controls;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Chats.Chats;

/// <summary>
/// One row of the chat list: the chat's name, picture, last message (or the draft typed in it)
/// and unread count, kept current while the ChatInfo behind it is updated in place.
/// </summary>
public sealed class ChatItem : ReactiveObject, IDisposable
{
    private readonly CompositeDisposable _subscriptions = new();
    private readonly BehaviorSubject<ChatInfo> _infoSubj;

    [Reactive] public ChatInfo ChatInfo { get; private set; }
    [Reactive] public string DisplayName { get; private set; } = string.Empty;
    [Reactive] public LastChatMessage LastMessage { get; private set; }
    [Reactive] public int UnreadCount { get; private set; }
    [Reactive] public UserPictureState UserPicture { get; private set; }

    public string ProfileGuid => ChatInfo.Guid;
    public ChatId Key => ChatInfo.Id;

    public ChatItem(IChatNotificationsManager notificationManager, IExtensionsService extensionService,
        ISchedulerProvider schedulerProvider, INameFormatService nameFormatService, IProfileRegistry profileRegistry,
        IChatService chatService, IUserPictureService userPictureService,
        IChatMessageTranslatorService chatMessageTranslatorService, IDraftMessageStorage draftMessageStorage,
        ChatInfo value)
    {
        ChatInfo = value;
        _infoSubj = new BehaviorSubject<ChatInfo>(value);

        _infoSubj
            .CombineLatest(nameFormatService.CreateIsFamilyFirstStream(value.Guid), (info, isFamilyFirst) => CreateName(info, isFamilyFirst))
            .DistinctUntilChanged()
            .ObserveOn(schedulerProvider.Main)
            .Subscribe(name => DisplayName = name)
            .DisposeWith(_subscriptions);

        // A draft typed in the chat shows in place of its last message.
        _infoSubj
            .Select(info => info.LastMessage == null
                ? null
                : LastChatMessage.Create(info.LastMessage, IsMine(info, info.LastMessage), chatMessageTranslatorService))
            .CombineLatest(draftMessageStorage.GetDraftStream(value.Guid, value.Id).Select(d => (ChatMsgDraft?)d).StartWith((ChatMsgDraft?)null),
                (last, draft) => draft is { } d && !string.IsNullOrEmpty(d.Message) ? new LastChatMessage(d) : last)
            .ObserveOn(schedulerProvider.Main)
            .Subscribe(last => LastMessage = last)
            .DisposeWith(_subscriptions);

        notificationManager.UnreadPartiesStream
            .Select(parties => parties.FirstOrDefault(p => p.ChatId == value.Id)?.Count ?? 0)
            .DistinctUntilChanged()
            .ObserveOn(schedulerProvider.Main)
            .Subscribe(count => UnreadCount = count)
            .DisposeWith(_subscriptions);

        _infoSubj
            .Select(info => userPictureService.GetForChat(info))
            .Switch()
            .ObserveOn(schedulerProvider.Main)
            .Subscribe(picture => UserPicture = picture)
            .DisposeWith(_subscriptions);
    }

    public void Update(ChatInfo chatInfo)
    {
        ChatInfo = chatInfo;
        _infoSubj.OnNext(chatInfo);
    }

    /// <summary>
    /// The public name when the chat has one, else the other participants' names.
    /// </summary>
    private static string CreateName(ChatInfo info, bool isFamilyFirst)
    {
        if (!string.IsNullOrEmpty(info.PublicName))
            return info.PublicName;
        return string.Join(", ", info.ChatSourceParticipants
            .Where(p => !p.IsMe)
            .Select(p => p.GetDisplayName(isFamilyFirst, true))
            .Where(name => !string.IsNullOrEmpty(name)));
    }

    private static bool IsMine(ChatInfo info, Message message)
    {
        var sender = message.Recipients.FirstOrDefault(r => r.IsSender);
        return sender != null && info.ChatSourceParticipants.Any(p => p.IsMe && p.Id == sender.Id);
    }

    public void Dispose()
    {
        _subscriptions.Dispose();
        _infoSubj.Dispose();
    }
}

public static class ChatItemComparer
{
    /// <summary>
    /// Newest last message (or draft) first; chats without one last.
    /// </summary>
    public static readonly IComparer<ChatItem> ChatItemTimeComparer =
        Comparer<ChatItem>.Create((a, b) => (b.LastMessage?.Time ?? DateTime.MinValue).CompareTo(a.LastMessage?.Time ?? DateTime.MinValue));
}
