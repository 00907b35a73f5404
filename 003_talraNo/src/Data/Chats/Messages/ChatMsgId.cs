using System;

namespace _talraNo.Data.Chats.Messages;

/// <summary>
/// Ids order by their integer value alone.
/// </summary>
public record struct ChatMsgId(int Value) : IComparable, IComparable<ChatMsgId> {
    /// <summary>
    /// Stands for a draft shown as a chat's last message; no server message has it.
    /// </summary>
    public static readonly ChatMsgId DraftId = new(-1);

    public int CompareTo(object? value) {
        if(value is ChatMsgId id)
            return Value.CompareTo(id.Value);
        // Any non-ChatMsgId argument, including null, sorts before this id.
        return 1;
    }

    public int CompareTo(ChatMsgId other) => Value.CompareTo(other.Value);
}
