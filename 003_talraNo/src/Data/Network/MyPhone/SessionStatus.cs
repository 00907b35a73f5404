namespace _talraNo.Data.Network.MyPhone;

/// <summary>
/// Represents a current status of <see cref="IMyPhoneSession"/>.
/// </summary>
public enum SessionStatus
{
    /// <summary>
    /// Connecting is 0, so an unset status reads as connecting.
    /// </summary>
    Connecting, Connected, Disconnected
}
