/*
 * Value record for an icon button's enabled and activated flags, with four shared instances
 * covering every combination.
 */
namespace _talraNo.Data.Dialer;

public record IconButtonState(bool IsEnabled, bool IsActivated)
{
    public static readonly IconButtonState Disabled = new(false, false);
    public static readonly IconButtonState Enabled = new(true, false);
    public static readonly IconButtonState Activated = new(true, true);
    public static readonly IconButtonState DisableActivated = new(false, true);

    /// <summary>
    /// Returns one of the shared instances instead of allocating a new one; for example, Get(false,
    /// true) yields DisableActivated.
    /// </summary>
    public static IconButtonState Get(bool isEnabled, bool isActivated)
    {
        if (isEnabled)
        {
            if (!isActivated) return Enabled;
            else return Activated;
        }
        else
        {
            if (!isActivated) return Disabled;
            else return DisableActivated;
        }
    }
}
