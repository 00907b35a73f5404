using _talraNo.Data.Extensions;

namespace _talraNo.Data.Dialer;

/// <summary>
/// Represents the state of the dialer inside a single call control with regards to the number to dial, and what to
/// dial it to. The dialer is either in number dialing mode or transfer mode, which means that we are transfer an
/// inside connection to a different destination.
/// </summary>
/// <param name="Number">The number to dial.</param>
/// <param name="Name">The name of the connection to transfer the connection to.</param>
/// <param name="Mode">The dialing mode of the dialer.</param>
public sealed record DialerState(string Number, string Name, DialerMode Mode, ExtensionStatus? ExtStatus)
{
    /// <summary>
    /// Starting state with no calls: empty number and name, and a null ExtStatus, which means no
    /// extension status is known yet.
    /// </summary>
    public static readonly DialerState Empty = new(string.Empty, string.Empty, DialerMode.NoCalls, null);
}
