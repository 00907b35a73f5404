using Telerik.UI.Xaml.Controls.ConversationalUI;
using _talraNo.Data.Contacts;

namespace _talraNo.Data.Chats.Messages;

public record MessageInfo(
    ChatMsgId MsgId,
    ChatId ChatId,
    DateTime Time,
    ParticipantId? SenderId,
    string SenderName,
    Contact? Sender,
    string? MessageText,
    DeliveryStatus DeliveryStatus,
    bool IsMine,
    bool CanMarkAsRead,
    DateTime? EditedAt,
    bool IsDeleted,
    bool IsForwarded,
    bool IsForwardAllowed,
    bool IsWhispered
);

/// <summary>
/// Image bubble that keeps the chat message id and forward permission alongside Telerik's author
/// and creation date.
/// </summary>
public class SollavexRadImageCardMessage(ChatMsgId id, bool isForwardAllowed, Author author, DateTime creationDate = default) : ImageCardMessage(author, creationDate), ISollavexRadMessage
{
    public ChatMsgId Id { get; } = id;
    public bool IsForwardAllowed { get; } = isForwardAllowed;
}

/// <summary>
/// Text version of the image bubble. Both implement ISollavexRadMessage, so either can be handled by
/// id and forward flag.
/// </summary>
public class SollavexRadTextMessage(ChatMsgId id, bool isForwardAllowed, Author author, string text, DateTime creationDate = default) : TextMessage(author, text, creationDate), ISollavexRadMessage
{
    public bool IsForwardAllowed { get; } = isForwardAllowed;
    public ChatMsgId Id { get; } = id;
}
