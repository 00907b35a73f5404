/*
 * Clipboard text check, async set and nullable get, and copy invocation.
 */
namespace _talraNo.Platform;

public interface IClipboard
{
    bool HasText { get; }

    Task SetTextAsync(string text);

    Task<string?> GetTextAsync();

    Task InvokeCopyAsync();
}
