using JetBrains.Annotations;

namespace _talraNo.Data.Util
{
    /// <param name="IsConfirmed">True of user closed dialog by confirming action; otherwise, false.</param>
    public record struct InteractionResult([PublicAPI] bool IsConfirmed);
}
