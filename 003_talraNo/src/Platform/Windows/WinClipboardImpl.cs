/*
 * Wraps the Windows clipboard behind IClipboard: it writes text, reads it back, simulates a copy
 * keystroke and relays content-change notifications. The system ContentChanged event is subscribed
 * only while this object's own event has at least one handler, so an instance with no listeners
 * keeps no hook on the clipboard.
 */
namespace _talraNo.Platform.Windows;

using global::Windows.ApplicationModel.DataTransfer;
using Data.Util;
using Serilog;

public class WinClipboardImpl : IClipboard
{
    private readonly IAsserts _asserts;
    private readonly ILogger _logger;

    public WinClipboardImpl(ILoggerFactory _loggerFactory, IAsserts _asserts)
    {
        this._asserts = _asserts;
        _logger = _loggerFactory.Get<WinClipboardImpl>();
    }

    public Task SetTextAsync(string text)
    {
        // Writes must come from the main thread; the reads below make no such check.
        _asserts.AssertMainThread();

        // Failures are logged rather than thrown, and the task completes either way, so callers
        // cannot tell from the result whether the text was placed.
        try
        {
            var package = new DataPackage();
            package.SetText(text);
            Clipboard.SetContent(package);
        }
        catch (Exception e)
        {
            _logger.Error(e, "Failed to place text to the clipboard");
        }

        return Task.CompletedTask;
    }

    public bool HasText
    {
        get
        {
            var dataPackageView = Clipboard.GetContent();
            return dataPackageView.Contains(StandardDataFormats.Text);
        }
    }

    public async Task<string?> GetTextAsync()
    {
        var dataPackageView = Clipboard.GetContent();
        // Returns null instead of reading when the clipboard holds no text format.
        return dataPackageView.Contains(StandardDataFormats.Text)
            ? await dataPackageView.GetTextAsync()
            : null;
    }

    /// <summary>
    /// Sends Ctrl+Insert to the focused window, then gives it a moment to place its selection on
    /// the clipboard.
    /// </summary>
    public Task InvokeCopyAsync()
    {
        KeyPressEmulator.EmulateCopyToClipboardHotKey();
        return Task.Delay(TimeSpan.FromMilliseconds(100));
    }

    public event EventHandler<EventArgs>? ClipboardContentChanged
    {
        add
        {
            // A null delegate means there are no handlers yet, so the system event is hooked
            // exactly on the first add.
            if (ClipboardContentChangedInternal == null)
            {
                // first listener
                StartClipboardListeners();
            }

            ClipboardContentChangedInternal += value;
        }
        remove
        {
            ClipboardContentChangedInternal -= value;

            // After the last handler is removed the delegate is null again, and the system hook is
            // dropped.
            if (ClipboardContentChangedInternal == null)
            {
                StopClipboardListeners();
            }
        }
    }

    private event EventHandler<EventArgs>? ClipboardContentChangedInternal;

    private void OnClipboardContentChanged()
    {
        ClipboardContentChangedInternal?.Invoke(this, EventArgs.Empty);
    }

    private void StartClipboardListeners()
    {
        Clipboard.ContentChanged += ClipboardChangedEventListener;
    }

    private void StopClipboardListeners()
    {
        Clipboard.ContentChanged -= ClipboardChangedEventListener;
    }

    private void ClipboardChangedEventListener(object? sender, object? val)
    {
        OnClipboardContentChanged();
    }
}
