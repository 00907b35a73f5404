using _talraNo.Data.Extensions;


namespace _talraNo.Data.Dialer;

public sealed record DialerState(string Number, string Name, DialerMode Mode, ExtensionStatus ExtStatus)
{
    /// <summary>
    /// The default! here means ExtStatus is null in the empty state even though the type is
    /// non-nullable, so readers must null-check it.
    /// </summary>
    public static readonly DialerState Empty = new(string.Empty, string.Empty, DialerMode.NoCalls, default!);
}
