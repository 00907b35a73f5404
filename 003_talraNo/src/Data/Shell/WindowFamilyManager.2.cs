/*
 * Keeps one instance per window kind, keyed by the window type's full name, and tracks them in a
 * dictionary so they can be reopened, themed, hidden and closed together. The constructor
 * subscribes to the theme setting and re-themes every open window on each change. Windows created
 * through GetOrCreateWindowAsync get the saved theme and a Closed handler that drops them from the
 * dictionary. ExitApp saves the open window keys before closing them all, and RestoreWindowsAsync
 * reads that list back to recreate them.
 */
using _talraNo.Data.Panel.UI;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Settings;
using _talraNo.Data.UI;
using _talraNo.Data.Util;
using _talraNo.Themes;
using _talraNo.Util.DebugTools.UI;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using WinUIEx;

namespace _talraNo.Data.Shell;

public class WindowFamilyManager : IWindowFamilyManager
{
    readonly ILogger _log;
    readonly IThemeSelector _themeSelector;
    readonly ISettingsService _settingsService;
    readonly ISchedulerProvider _schedulerProvider;
    /// <summary>
    /// The key is the window class's full type name, which matches both CheckType and the sender
    /// type used in Window_Closed.
    /// </summary>
    readonly Dictionary<string, WindowEx> _openedWindows = [];

    public WindowFamilyManager(
        ILoggerFactory loggerFactory,
        ISettingsService settingsService,
        ISchedulerProvider schedulerProvider,
        IThemeSelector themeSelector)
    {
        _log = loggerFactory.Get<WindowFamilyManager>();
        _themeSelector = themeSelector;
        _settingsService = settingsService;
        _schedulerProvider = schedulerProvider;

        _settingsService
            .Get<SelectedTheme>(SettingsRegistry.Theme)
            .Subscribe(Lamda.Of<SelectedTheme>(selectedTheme =>
        {
            // A failure on one window is logged and skips the remaining windows for that theme
            // change.
            try
            {
                foreach (var w in _openedWindows.Values)
                {
                    w.AppWindow.TitleBar.SetTitleBarButtonsColor(selectedTheme);
                    w.SetTheme(selectedTheme);
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex, "Set theme faild");
            }
        }));
    } // End of ctor

    /// <summary>
    /// Returns the existing window if it is open. Otherwise it creates only a ManagerPanel or a
    /// DebugWindow, and returns null for any other name.
    /// </summary>
    public async Task<WindowEx> GetOrCreateWindowAsync(string windowName)
    {
        if (_openedWindows.TryGetValue(windowName, out WindowEx value))
        {
            _log.Debug("Window is open, focus on {Wnd}", windowName);
            return value;
        }

        if (CheckType<ManagerPanel>(windowName))
        {
            _log.Debug("Create new window {Wnd}", windowName);
            return await AddAndReturnAsync(windowName, new ManagerPanel());
        }

        if (CheckType<DebugWindow>(windowName))
        {
            _log.Debug("Create new debug window {Wnd}", windowName);
            return await AddAndReturnAsync(windowName, new DebugWindow());
        }
        
        return null;
    }

    public void HideAll()
    {
        try
        {
            foreach (var w in _openedWindows.Values)
            {
                w.Hide();
            }
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Hide windows faild");
        }

    }

    /// <summary>
    /// The key list is saved first, so it still holds every open window. Closing runs afterwards on
    /// the main scheduler, and only when saving succeeds.
    /// </summary>
    public void ExitApp()
    {
        _settingsService
            .Save(SettingsRegistry.WondowsToRestore, _openedWindows.Keys.ToArray())
            .Take(1)
            .ObserveOn(_schedulerProvider.Main)
            .Subscribe(Lamda.Of<Unit>(x => CloseAndCleanAll()),
            Lamda.Of<Exception>(error => _log.Error(error, "Save closing windows faild")));
    }

    public async Task RestoreWindowsAsync()
    {
        try
        {
            var windows = await _settingsService
                .Get<string[]>(SettingsRegistry.WondowsToRestore)
                .Take(1)
                .ToTask();

            foreach (var w in windows)
            {
                _log.Debug("Restore the window {Wnd}", w);
                var window = await GetOrCreateWindowAsync(w);
                // A saved name that matches no known window gives null, so it is skipped.
                window?.Activate();
                window?.BringToFront();
            }
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Save closing windows faild");
        }
    }


    private void CloseAndCleanAll()
    {
        try
        {
            foreach (var w in _openedWindows.Values)
            {
                // The handler is detached before closing so Window_Closed cannot remove entries
                // from the dictionary while it is being enumerated.
                w.Closed -= Window_Closed;
                w.Close();
            }
            
            _openedWindows.Clear();
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Close all windows failed");
        }
    }

    static bool CheckType<T>(string key) => typeof(T).FullName == key;

    async Task<WindowEx> AddAndReturnAsync(string key, WindowEx window)
    {
        // If the key is already taken, the new window is left unregistered, unthemed and
        // unsubscribed, and null is returned.
        if (_openedWindows.TryAdd(key, window))
        {
            var theme = await _themeSelector.GetSavedThemeAsync();
            window.SetTheme(theme);
            window.AppWindow.TitleBar.SetTitleBarButtonsColor(theme.Convert());
            window.Closed += Window_Closed;
            return window;
        }
        _log.Debug("Window alrady exists {Wnd}", key);
        return null;
    }

    void Window_Closed(object sender, Microsoft.UI.Xaml.WindowEventArgs args)
    {
        _log.Debug("Window has been closed {Wnd}", sender.GetType().FullName);
        var key = sender.GetType().FullName;
        if(key != null)
        {
            // Unsubscribing before removal leaves no handler on a window that is no longer
            // tracked.
            _openedWindows.GetValueOrDefault(key)?.SideEffect(w => w.Closed -= Window_Closed);
            _openedWindows.Remove(key);
        }
    }
} // End of class WindowFamilyManager
