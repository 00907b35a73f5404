namespace _talraNo.Data.Chats.Messages;

/// <summary>
/// Exposes only the message id and whether forwarding it is allowed.
/// </summary>
public interface ISollavexRadMessage
{
    bool IsForwardAllowed { get; }
    ChatMsgId Id { get; }
}
