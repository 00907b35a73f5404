/*
 * Keeps one window per name, themes each one and records which are open so RestoreWindowsAsync can
 * recreate them. Windows come from the partial CreateWindow and are registered through
 * AddAndReturnAsync. They leave the dictionary when they raise Closed, which finds them by their
 * type's full name. CloseAllAsync saves the open names before closing everything, and
 * RestoreWindowsAsync reopens those names in order.
 */
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using _talraNo.Themes;
using Microsoft.UI.Xaml;
using Serilog;
using WinUIEx;
using _BRIVOLIA.Client.Util.Settings;
using ILogger = Serilog.ILogger;

namespace _talraNo.Data.Shell;

public partial class WindowFamilyManager : IWindowFamilyManager
{
    private readonly ILogger _log;
    private readonly IThemeSelector _themeSelector;
    private readonly ISettingsService _settingsService;
    private readonly ISchedulerProvider _schedulerProvider;

    /// <summary>
    /// Keys must equal the window's type full name, because Window_Closed removes entries by that
    /// name. A window stored under another key stays listed after it closes.
    /// </summary>
    private readonly Dictionary<string, WindowEx> _openedWindows = new();

    public WindowFamilyManager(ILoggerFactory loggerFactory, ISettingsService settingsService,
        ISchedulerProvider schedulerProvider, IThemeSelector themeSelector)
    {
        _log = loggerFactory.Get<WindowFamilyManager>();
        _themeSelector = themeSelector;
        _settingsService = settingsService;
        _schedulerProvider = schedulerProvider;

        // Each later theme change is pushed to every window open at that moment. An exception on
        // one window is logged and skips the windows after it in the loop.
        _settingsService
            .Get(SettingsRegistry.Theme)
            .Subscribe(selectedTheme =>
            {
                try
                {
                    foreach (WindowEx wnd in _openedWindows.Values)
                    {
                        wnd.AppWindow.TitleBar.SetTitleBarButtonsColor(selectedTheme);
                        wnd.SetTheme(selectedTheme);
                    }
                }
                catch (Exception e)
                {
                    _log.Error(e, "Set theme failed");
                }
            });
    }

    public async Task<WindowEx?> GetOrCreateWindowAsync(string windowName)
    {
        bool WindowExist(out WindowEx? wnd)
        {
            return _openedWindows.TryGetValue(windowName, out wnd);
        }

        if (WindowExist(out var openWindow))
        {
            _log.Debug("Window is open, focus on {Wnd}", windowName);
            return openWindow;
        }

        // If no implementation of CreateWindow exists, the call is removed, so this completed null
        // task stays and the caller gets null.
        Task<WindowEx?> created = Task.FromResult<WindowEx?>(null);
        CreateWindow(windowName, ref created);
        return await created;
    }

    /// <summary>
    /// Creates the XAML window a name stands for (WindowFamilyManager.Windows.cs); off Windows there are none.
    /// </summary>
    partial void CreateWindow(string windowName, ref Task<WindowEx?> created);

    public async Task CloseAllAsync()
    {
        try
        {
            string[] openedWindows = _openedWindows.Keys.ToArray();
            await _settingsService
                .Save(SettingsRegistry.WindowsToRestore, openedWindows)
                .Take(1);
        }
        catch (Exception e)
        {
            _log.Error(e, "Save closing windows failed");
        }

        // Closing still runs when saving the list failed.
        CloseAndCleanAll();
    }

    public async Task RestoreWindowsAsync()
    {
        try
        {
            var wndNames = await _settingsService.Get(SettingsRegistry.WindowsToRestore).Take(1).ToTask();
            // Names are reopened one after another. An exception from any of them ends the loop
            // and leaves the remaining names unopened.
            foreach (string wnd in wndNames)
            {
                _log.Debug("Restore the window {Wnd}", wnd);
                var win = await GetOrCreateWindowAsync(wnd);
                win?.Activate();
                win?.BringToFront();
            }
        }
        catch (Exception e)
        {
            _log.Error(e, "Save closing windows failed");
        }
    }

    private void CloseAndCleanAll()
    {
        foreach ((string? name, WindowEx? wnd) in _openedWindows)
        {
            try
            {
                // The handler is detached before Close so Window_Closed cannot remove entries
                // while this loop enumerates the dictionary, which is cleared in one step
                // afterwards.
                wnd.Closed -= Window_Closed;
                wnd.Close();
            }
            catch (Exception ex)
            {
                _log.Error(ex, "Failed to close {WindowName}", name);
            }
        }
        _openedWindows.Clear();
    }

    /// <summary>
    /// Matches a window name to a type by comparing it with the type's full name, the same form
    /// Window_Closed uses as a key.
    /// </summary>
    private static bool CheckType<T>(string key)
    {
        return typeof(T).FullName == key;
    }

    private async Task<WindowEx?> AddAndReturnAsync(string key, WindowEx window)
    {
        // Only a newly added window is themed and given the Closed handler. If the key is taken,
        // the passed window is left untracked and the caller gets null.
        if (_openedWindows.TryAdd(key, window))
        {
            var theme = await _themeSelector.GetSavedThemeAsync();
            window.SetTheme(theme);
            window.AppWindow.TitleBar.SetTitleBarButtonsColor(theme.Convert());
            window.Closed += Window_Closed;
            return window;
        }

        _log.Debug("Window already exists {Wnd}", key);
        return null;
    }

    private void Window_Closed(object sender, WindowEventArgs args)
    {
        _log.Debug("Window has been closed {Wnd}", sender.GetType().FullName);
        // The key comes from the sender's runtime type, not from the name the window was
        // registered under.
        string? key = sender.GetType().FullName;
        if (key is null) return;

        WindowEx? ex = _openedWindows.GetValueOrDefault(key);
        if (ex is not null) ex.Closed -= Window_Closed;
        _openedWindows.Remove(key);
    }
}
