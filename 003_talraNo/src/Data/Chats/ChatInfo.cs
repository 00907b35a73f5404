using MyPhone.Notifications;
using _talraNo.Data.Chats.Chats;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Util;

namespace _talraNo.Data.Chats;

/// <summary>
/// One conversation as the chat list and the chat pages show it: the profile it belongs to (Guid),
/// the conversation as the server sent it, its participants, where it leads and its last message.
/// Updates make new copies (IChatItemUpdate).
/// </summary>
public record ChatInfo(string Guid, ChatId Id, ChatPartyInfo Conversation)
{
    public string PublicName { get; init; }
    public string PrivateName { get; init; }
    public string QueueNo { get; init; }
    public ReadOnlyList<ChatParticipant> ChatSourceParticipants { get; init; } = ReadOnlyList<ChatParticipant>.Empty;
    public ChatDestination ChatDestination { get; init; }
    public ExternalChatCloseReason? CloseReason { get; init; }
    public bool IsArchived { get; init; }
    public ChatRecipient TakenBy { get; init; }
    public Message LastMessage { get; init; }

    /// <summary>
    /// Participants still in the chat.
    /// </summary>
    public IEnumerable<ChatParticipant> ActiveParticipants => ChatSourceParticipants.Where(p => p.IsAgent);

    public ChatParticipant AnonymousParticipant =>
        ChatSourceParticipants.FirstOrDefault(p => p.Type == ChatRecipientType.CRTAnonymous);

    public string ExternalNumber =>
        ChatSourceParticipants.FirstOrDefault(p => p.isExternal && !string.IsNullOrEmpty(p.Number))?.Number;

    public bool IsExternal => Conversation.IsExternal;
    public bool IsClosed => CloseReason != null;
    public bool IsGroupChat => ChatDestination?.DestinationType == ChatDestination.ChatDestinationType.Multiuser;
    public bool IsReadOnly => IsClosed;
    public bool CanAddParticipants => !IsExternal && !IsClosed;

    public bool IsTakeOwnershipAvailable => IsExternal && !IsClosed && TakenBy == null;
    public bool IsEndSessionAvailable => IsExternal && !IsClosed;
    public bool CanTransfer => IsExternal && !IsClosed;
    public bool IsDealtWithAvailable => IsExternal && !IsClosed;
    public bool IsArchiveAvailable => !IsArchived;
    public bool IsUnArchiveAvailable => IsArchived;
    public bool IsDeleteAvailable => !IsExternal || IsClosed;
    public bool IsBlockChatAvailable => AnonymousParticipant?.MemberGid != null;

    /// <summary>
    /// The conversation's own fields; participants, destination and last message come from the
    /// caller.
    /// </summary>
    public static ChatInfo Create(string profileGuid, ChatPartyInfo conversation,
        ReadOnlyList<ChatParticipant> participants, Message lastMessage) =>
        new(profileGuid, new ChatId(conversation.IdConversation), conversation)
        {
            PublicName = conversation.PublicName,
            PrivateName = conversation.PrivateName,
            QueueNo = conversation.QueueNo,
            ChatSourceParticipants = participants,
            ChatDestination = ChatDestination.Create(participants),
            CloseReason = conversation.ShouldSerializeCloseReason() ? conversation.CloseReason : null,
            IsArchived = conversation.IsArchived,
            TakenBy = conversation.TakenBy,
            LastMessage = lastMessage,
        };
}
