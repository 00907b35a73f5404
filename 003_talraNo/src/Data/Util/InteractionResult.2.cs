using JetBrains.Annotations;

namespace _talraNo.Data.Util
{
#pragma warning disable CS9113 // Parameter is unread.
    /// <param name="IsConfirmed">True of user closed dialog by confirming action; otherwise, false.</param>
    /// <param name="Output">Dialog output, can be null if the dialog was closed by Cancel action.</param>
    public record struct InteractionResult<T>([PublicAPI] bool IsConfirmed, T Output);
#pragma warning restore CS9113 // Parameter is unread.
}
