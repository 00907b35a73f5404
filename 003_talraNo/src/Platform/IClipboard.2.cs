/*
 * Declares clipboard text access, an async copy command and a content-changed event.
 */
using System;
using System.Threading.Tasks;

namespace _talraNo.Platform;

public interface IClipboard
{
    bool HasText { get; }

    Task SetTextAsync(string text);

    Task<string> GetTextAsync();

    Task InvokeCopyAsync();

    event EventHandler<EventArgs?> ClipboardContentChanged;
}
