/*
 * Wraps an int chat identifier as a value type with record-style formatting, equality, ordering
 * and deconstruction, all based only on Value.
 */
namespace _talraNo.Data.Chats;

public struct ChatId : global::System.IComparable, global::System.IComparable<ChatId>, global::System.IEquatable<ChatId>
{
    public ChatId(int Value) { this.Value = Value; }

    public int Value { readonly get; set; }

    /// <summary>
    /// Formats as, for example, "ChatId { Value = 5, IsValid = True }".
    /// </summary>
    public override readonly string ToString()
    {
        var sb = new global::System.Text.StringBuilder();
        sb.Append("ChatId");
        sb.Append(" { ");
        if (PrintMembers(sb)) sb.Append(' ');
        sb.Append('}');
        return sb.ToString();
    }

    private readonly bool PrintMembers(global::System.Text.StringBuilder builder)
    {
        builder.Append("Value = ");
        builder.Append(Value.ToString());
        builder.Append(", ");
        builder.Append("IsValid = ");
        builder.Append(IsValid.ToString());
        return true;
    }
    public static bool operator !=(ChatId left, ChatId right) => !(left == right);
    public static bool operator ==(ChatId left, ChatId right) => left.Equals(right);
    public override readonly int GetHashCode() => global::System.Collections.Generic.EqualityComparer<int>.Default.GetHashCode(Value);
    /// <summary>
    /// A boxed ChatId compares by Value, while null and other types are unequal.
    /// </summary>
    public override readonly bool Equals(object? obj) => obj is ChatId && Equals((ChatId)obj);
    public readonly bool Equals(ChatId other) => global::System.Collections.Generic.EqualityComparer<int>.Default.Equals(Value, other.Value);
    public readonly void Deconstruct(out int Value) => (Value) = (this.Value);

    /// <summary>
    /// Negative values are invalid. default(ChatId) has Value 0 and so counts as valid.
    /// </summary>
    public readonly bool IsValid => Value >= 0;

    public readonly int CompareTo(ChatId other) => Value.CompareTo(other.Value);

    /// <summary>
    /// Any non-ChatId argument, including null, returns -1, so this instance sorts before it.
    /// </summary>
    public readonly int CompareTo(object? obj)
    {
        return obj is ChatId other
            ? CompareTo(other)
            : -1;
    }
}
