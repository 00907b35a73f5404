using Telerik.UI.Xaml.Controls.ConversationalUI;

namespace _talraNo.Data.Chats.Messages;

/// <summary>
/// Exposes only the message id and whether forwarding it is allowed.
/// </summary>
public interface ISollavexRadMessage
{
    bool IsForwardAllowed { get; }
    ChatMsgId Id { get; }
}

/// <summary>
/// Adds the message id and the forwarding flag to the Telerik image card. The chat UI can then
/// read them through ISollavexRadMessage.
/// </summary>
public class SollavexRadImageCardMessage : ImageCardMessage, ISollavexRadMessage
{
    /// <summary>
    /// A default creationDate is passed to the base unchanged.
    /// </summary>
    public SollavexRadImageCardMessage(ChatMsgId id, bool isForwardAllowed, Author author, DateTime creationDate = default) : base(author, creationDate)
    {
        Id                  = id;
        IsForwardAllowed    = isForwardAllowed;
    }
    
    public ChatMsgId Id { get; }
    public bool IsForwardAllowed { get; }
}

/// <summary>
/// Text message variant that carries the same id and forwarding flag as the image card.
/// </summary>
public class SollavexRadTextMessage : TextMessage, ISollavexRadMessage
{
    // ReSharper disable once ConvertToPrimaryConstructor
    public SollavexRadTextMessage(ChatMsgId id, bool isForwardAllowed, Author author, string text, DateTime creationDate = default) : base(author, text, creationDate)
    {
        Id                  = id;
        IsForwardAllowed    = isForwardAllowed;
    }

    public bool IsForwardAllowed { get; }
    public ChatMsgId Id { get; }
}
