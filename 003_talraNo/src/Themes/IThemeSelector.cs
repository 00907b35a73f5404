/*
 * Theme selection. InitializeAsync prepares it, and SetThemeAsync takes a SelectedTheme.
 * SelectedThemeStream emits choices, and the current and saved themes are given as
 * Microsoft.UI.Xaml ElementTheme values.
 */
using Microsoft.UI.Xaml;
using System;
using System.Threading.Tasks;

namespace _talraNo.Themes
{
    public interface IThemeSelector
    {
        SelectedTheme Theme { get; }


        Task InitializeAsync();

        Task SetThemeAsync(SelectedTheme theme);

        ElementTheme GetCurrentTheme();

        Task<ElementTheme> GetSavedThemeAsync();

        Task SetRequestedThemeAsync();

        IObservable<SelectedTheme> SelectedThemeStream { get; }
    }
}
