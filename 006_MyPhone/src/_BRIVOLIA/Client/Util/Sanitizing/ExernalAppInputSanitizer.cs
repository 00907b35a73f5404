/*
 * Removes control characters from external text and caps its length. The result is built in a
 * buffer sized to the smaller of the input length and the limit.
 */
namespace _BRIVOLIA.Client.Util.Sanitizing;

public sealed class ExernalAppInputSanitizer : IExernalAppInputSanitizer
{
    private const int MaxStackBufferSize = 512;
    
    public ExernalAppInputSanitizer()
    {
    }

    /// <summary>
    /// Drops control characters (line breaks, tabs, NUL, ...) and keeps at most maxLength of the rest.
    /// </summary>
    public string Sanitize(string input, int maxLength = 256)
    {
        if (string.IsNullOrEmpty(input) || maxLength <= 0)
            return string.Empty;

        int capacity = Math.Min(input.Length, maxLength);
        // Caps of up to 512 chars use stack memory; larger caps fall back to a heap array.
        Span<char> buffer = capacity <= MaxStackBufferSize ? stackalloc char[capacity] : new char[capacity];
        int length = 0;
        foreach (char c in input)
        {
            // Only kept characters count toward the cap, so "a\tbc" with maxLength 2 gives "ab".
            if (length == capacity)
                break;
            if (!char.IsControl(c))
                buffer[length++] = c;
        }
        return new string(buffer[..length]);
    }
}
