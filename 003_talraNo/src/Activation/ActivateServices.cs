/*
 * Startup step that initializes the theme selector, then the language selector, then restores the
 * saved windows, each awaited before the next begins.
 */
using _talraNo.Data.Settings;
using _talraNo.Data.Shell;
using _talraNo.Headsets;
using _talraNo.Themes;

namespace _talraNo.Activation;

public class ActivateServices : IStartupActions
{
    private readonly IThemeSelector _themeSelector;
    private readonly ILanguageSelector _languageSelector;
    private readonly IWindowFamilyManager _windowFamilyManager;

    public ActivateServices(
        IThemeSelector themeSelector,
        ILanguageSelector languageSelector,
        IWindowFamilyManager windowFamilyManager,
        IDevicesRepo headsets,
        ProfileSettingsCleaner profileSettingsCleaner)
    {
        _themeSelector = themeSelector;
        _languageSelector = languageSelector;
        _windowFamilyManager = windowFamilyManager;
    }

    /// <summary>
    /// ConfigureAwait(false) lets each continuation resume off the calling context, so the language
    /// and window steps need not run on the thread that called ExecuteAsync.
    /// </summary>
    public async Task ExecuteAsync()
    {
        await _themeSelector.InitializeAsync().ConfigureAwait(false);
        await _languageSelector.InitializeAsync().ConfigureAwait(false);
        await _windowFamilyManager.RestoreWindowsAsync().ConfigureAwait(false);
    }
}
