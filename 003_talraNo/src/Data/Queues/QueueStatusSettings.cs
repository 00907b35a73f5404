namespace _talraNo.Data.Queues;

/// <summary>
/// Queue login state for a profile; IsLoggedIn only matters while IsAllowed is true.
/// </summary>
public record struct QueueStatusSettings(
    bool IsAllowed,
    bool IsLoggedIn
)
{
    public static QueueStatusSettings Disabled { get; } = new(IsAllowed: false, IsLoggedIn: false);
}
