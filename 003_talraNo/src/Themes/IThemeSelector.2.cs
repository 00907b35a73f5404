/*
 * Theme values and the selector contract: set a choice, read the current or saved ElementTheme,
 * apply the requested theme, and watch for changes on SelectedThemeStream.
 */
using System.Threading.Tasks;
using Microsoft.UI.Xaml;

namespace _talraNo.Themes;

public enum SelectedTheme
{
    Auto = 0,
    Light,
    Dark
}

public interface IThemeSelector
{
    SelectedTheme Theme { get; }
    Task InitializeAsync();
    Task SetThemeAsync(SelectedTheme theme);
    ElementTheme GetCurrentTheme();
    public Task<ElementTheme> GetSavedThemeAsync();
    Task SetRequestedThemeAsync();
    IObservable<SelectedTheme> SelectedThemeStream { get; }
}
