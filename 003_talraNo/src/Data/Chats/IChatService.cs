/*
 * Reactive contract for a profile's chats: creating and looking up conversations, paging and
 * sending messages, upload links, participants, transfers and forwarding, and streams of new
 * messages, updates, typing, closes, deletions and providers. Most members take a profile GUID and
 * return an observable, so callers subscribe to get results. A caller holding messages from
 * GetChatMessages can pass each IChatMsgUpdate from GetMessageUpdatesStream to ApplyMsgUpdate to
 * get the changed Message.
 */
using System.Collections.Immutable;
using System.Reactive;
using MyPhone.Notifications;
using _talraNo.Controls;
using _talraNo.Data.Chats.Files;
using _talraNo.Data.Util;
using _talraNo.Data.Contacts;
using _talraNo.Data.Chats.Messages;

namespace _talraNo.Data.Chats;

public interface IChatService
{
    /// <summary>
    /// This overload takes a single party and the next takes any number of them; both default
    /// publicName to an empty string.
    /// </summary>
    IObservable<ChatInfo> CreateChatConversation(string profileGuid, 
                                                 ChatParty party,
                                                 string publicName = "");
    IObservable<ChatInfo> CreateChatConversation(string profileGuid, 
                                                 IEnumerable<ChatParty> parties,
                                                 string publicName = "");
    IObservable<ChatInfo> GetChatInfo(string profileGuid, ChatId chatId, ChatMessage? lastMessage = null);
    IObservable<ChatInfo> GetChatInfoStream(string profileGuid, ChatInfo chatInfo);
    IObservable<ChatInfo> CreateChatSourceItem(string profileGuid, ChatMessage chatMessage, ChatPartyInfo partyInfo, 
                                               string myNumber);
    IObservable<ReadOnlyList<Message>> GetChatMessages(string profileGuid, ChatId chatId,
                                                       ChatMsgId fromMsg,
                                                       int count);
    IObservable<Unit> SendTextMessage(string profileGuid, ChatId chatId, string messageText);
    IObservable<IChatMsgUpdate> GetMessageUpdatesStream(string profileGuid, ChatId chatId);
    /// <summary>
    /// Unlike its neighbours this member is synchronous: it takes no profile GUID and returns a
    /// Message directly rather than an observable.
    /// </summary>
    Message ApplyMsgUpdate(Message message, IChatMsgUpdate update);
    IObservable<ImmutableList<Message>> GetNewMessagesStream(string profileGuid, ChatId chatId);
    IObservable<ReadOnlyList<ChatProvider>> GetChatProvidersStream(string profileGuid);
    IObservable<IDrawableSource> GetProviderImage(string profileGuid, IChatProvider chatProvider);
    IObservable<Unit> MarkAsRead(string profileGuid, ChatId chatId, IEnumerable<ChatMsgId> msgId);
    IObservable<Unit> GetChatCloseStream(string profileGuid, ChatId chatId);
    IObservable<ChatId> GetChatDeleteEventStream(string profileGuid);
    IObservable<bool> GetChatAllowedStream(string profileGuid);
    IObservable<(ChatMsgId, string)> GetUploadLink(string profileGuid, ChatId chatId,
                                                 string fileName, string messageText, 
                                                 ChatMsgId? replyOnMsgId);
    /// <summary>
    /// Additions come as number and name pairs while removals come as ParticipantId values, so one
    /// call can both add and remove participants.
    /// </summary>
    IObservable<Unit> ChangeParticipants(string profileGuid, ChatId chatId,
                                  IEnumerable<(string number, string name)> numbers,
                                  IEnumerable<ParticipantId> participantsToRemove);
    IObservable<ParticipantId> GetIsTypingStream(string profileGuid, ChatId chatId);
    IObservable<bool> SupportsTransferToQueues(string profileGuid);
    /// <summary>
    /// Has the same signature as TransferChat in IChatServiceActions.
    /// </summary>
    IObservable<Unit> TransferChat(string profileGuid, ChatId chatId, ChatParty party);
    IObservable<Unit> NotifyTyping(string profileGUid, ChatId chatId);
    /// <summary>
    /// The named tuple lets callers read IsValid and FormattedPhoneNumber from one emission.
    /// </summary>
    IObservable<(bool IsValid, string FormattedPhoneNumber)> CanSendSmsToNumber(string profileGuid, string number);
    IObservable<Unit> ForwardMessages(string profileGuid, ChatId chatId, IEnumerable<ChatMsgId> chatMsgIds);
}
