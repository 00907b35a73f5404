/*
 * Wraps the Windows clipboard for plain text. Writes go through a DataPackage, and reads check for
 * the text format before fetching it. Change notifications are forwarded from the system
 * clipboard's ContentChanged event. That system subscription exists only while at least one
 * handler is attached to ClipboardContentChanged: adding the first handler starts it and removing
 * the last stops it.
 */
using System;
using System.Threading.Tasks;
using _talraNo.Data.Util;
using Serilog;
using Windows.ApplicationModel.DataTransfer;

namespace _talraNo.Platfrom.Windows;

public class WinClipboardImpl : IClipboard
{
    private readonly IAsserts asserts;
    private readonly ILogger _logger;

    public WinClipboardImpl(ILoggerFactory _loggerFactory, IAsserts _asserts)
    {
        asserts = _asserts;
        _logger = _loggerFactory.Get<WinClipboardImpl>();
    }
    public Task SetTextAsync(string text)
    {
        // Writing requires the main thread, and the assert checks this before the clipboard is
        // touched.
        this.asserts.AssertMainThread();
        try
        {
            DataPackage dataPackage = new DataPackage();
            dataPackage.SetText(text);
            Clipboard.SetContent(dataPackage);
        }
        catch (Exception e)
        {
            // Failures are logged and swallowed, so the returned task completes successfully even
            // when the write fails.
            _logger.Error(e, "Failed to place text to the clipboard");
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Queries the live clipboard content on each access rather than a cached value.
    /// </summary>
    public bool HasText => Clipboard.GetContent().Contains(StandardDataFormats.Text);

    public async Task<string?> GetTextAsync()
    {
        var content = Clipboard.GetContent();
        if (content.Contains(StandardDataFormats.Text))
        {
            return await content.GetTextAsync();
        }
        return null;
    }

    private event EventHandler<EventArgs>? ClipboardContentChangedInternal;

    public event EventHandler<EventArgs>? ClipboardContentChanged
    {
        add
        {
            // Only the first subscriber starts the system listener, so it is attached once however
            // many handlers are added.
            if (ClipboardContentChangedInternal == null)
            {
                StartClipboardListeners();
            }

            ClipboardContentChangedInternal += value;
        }
        remove
        {
            ClipboardContentChangedInternal -= value;
            // Once the last handler is gone, the system listener is detached so no system events
            // arrive while nobody listens.
            if (ClipboardContentChangedInternal == null)
            {
                StopClipboardListeners();
            }
        }
    }

    private void OnClipboardContentChanged()
    {
        ClipboardContentChangedInternal?.Invoke(this, EventArgs.Empty);
    }

    private void StartClipboardListeners()
    {
        global::Windows.ApplicationModel.DataTransfer.Clipboard.ContentChanged +=
            ClipboardChangedEventListener;
    }

    private void StopClipboardListeners()
    {
        global::Windows.ApplicationModel.DataTransfer.Clipboard.ContentChanged -=
            ClipboardChangedEventListener;
    }

    /// <summary>
    /// The system event's payload is ignored, and subscribers receive this instance as sender with
    /// EventArgs.Empty.
    /// </summary>
    private void ClipboardChangedEventListener(object? sender, object val)
    {
        OnClipboardContentChanged();
    }
}
