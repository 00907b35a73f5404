namespace _talraNo.Data.Conferences;

public record JoinResult {
    /// <summary>
    /// Private constructor keeps the result closed to these two nested cases.
    /// </summary>
    private JoinResult() { }

    public sealed record OpenUrl(Uri Url) : JoinResult;

    public sealed record NavigateToDialer(string Number) : JoinResult;
}
