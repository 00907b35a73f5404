/*
 * Holds the data shown in an incoming-call toast, keyed by Id.
 */
namespace _talraNo.Data.Toast;

public sealed record CallNotification(string Id, string Title, Uri? Avatar, string Number)
{
    public string SubTitle { get; init; }

    public string Description { get; init; }
}
