namespace _BRIVOLIA.Client.Util.Sanitizing;

/// <summary>
/// Output is never longer than maxLength, which defaults to 256.
/// </summary>
public interface IExernalAppInputSanitizer
{
    /// <summary>
    /// Sanitizes the input string by removing prohibited characters and <br/>
    /// Truncates it to <paramref name="maxLength"/> if it's longer than that
    /// </summary>
    public string Sanitize(string input, int maxLength = 256);
}
