namespace _talraNo.Data.Queues;

/// <summary>
/// this newly introduced class, has the responsibility to hide the old path routing model in some way.
/// </summary>
public enum QueueLoginStatus
{
    /// <summary>
    /// LoggedIn is zero, so it is the default value.
    /// </summary>
    LoggedIn,
    LoggedOut
}
