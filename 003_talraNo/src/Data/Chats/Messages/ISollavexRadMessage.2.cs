namespace _talraNo.Data.Chats.Messages;

/// <summary>
/// Marks a message that can report whether it may be forwarded.
/// </summary>
public interface ISollavexRadMessage
{
    bool IsForwardAllowed { get; }
    ChatMsgId Id { get; }
}
