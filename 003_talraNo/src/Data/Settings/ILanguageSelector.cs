/*
 * Language selection with async initialization, current and initial values, and an async setter.
 */
namespace _talraNo.Data.Settings;

public interface ILanguageSelector
{
    Task InitializeAsync();

    SelectedLanguage Language { get; }

    SelectedLanguage InitialLanguage { get; }

    Task SetLanguageAsync(SelectedLanguage language);
}
