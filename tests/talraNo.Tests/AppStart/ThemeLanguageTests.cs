using System.Reactive.Linq;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Settings;
using _talraNo.Data.Settings.UI;
using _talraNo.Themes;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using Xunit;

namespace talraNo.Tests.AppStart;

/// <summary>
/// Job 4: the theme and language picked on the general settings page reach the selectors, and the
/// saved theme is the one the next start loads.
/// </summary>
public sealed class ThemeLanguageTests
{
    [Fact]
    public async Task PickedThemeAndLanguageReachTheSelectorsAndTheSavedThemeLoadsAtStart()
    {
        // ThemeSelector applies the theme to App.MainWindow's XAML content before saving it (no window
        // off Windows); the language is Windows' ApplicationLanguages override: both doubled here.
        var theme = Substitute.For<IThemeSelector>();
        var language = Substitute.For<ILanguageSelector>();
        using var provider = AppContainerTests.BuildFromApp(s => s.AddSingleton(theme).AddSingleton(language));
        var vm = provider.GetRequiredService<GeneralOptionsSettingsVm>();
        using (vm.Activator.Activate())
        {
            vm.CurrentTheme = (int)SelectedTheme.Dark;
            vm.Language = (int)SelectedLanguage.De;
            Assert.True(vm.RequiresRestart);   // a new language shows the restart button
        }
        await theme.Received(1).SetThemeAsync(SelectedTheme.Dark);
        await language.Received(1).SetLanguageAsync(SelectedLanguage.De);

        // What ThemeSelector saves, ActivateServices loads at the next start through InitializeAsync.
        var settings = provider.GetRequiredService<ISettingsService>();
        var themeSetting = (EnumSettingDescriptor<SelectedTheme>)typeof(ThemeSelector).Assembly
            .GetType("_talraNo.Data.Settings.SettingsRegistry")!.GetField("Theme")!.GetValue(null)!;
        await settings.Save(themeSetting, SelectedTheme.Dark);
        var selector = new ThemeSelector(settings);
        await selector.InitializeAsync();
        Assert.Equal(SelectedTheme.Dark, selector.Theme);
        Assert.Equal(SelectedTheme.Dark, await selector.SelectedThemeStream.FirstAsync());
    }
}
