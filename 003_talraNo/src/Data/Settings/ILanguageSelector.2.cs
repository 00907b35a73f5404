/*
 * Declares language selection with async initialization, the current and initial language, and an
 * async setter.
 */
using System.Threading.Tasks;

namespace _talraNo.Data.Settings;

public interface ILanguageSelector
{
    Task InitializeAsync();

    SelectedLanguage Language { get; }

    SelectedLanguage InitialLanguage { get; }

    Task SetLanguageAsync(SelectedLanguage language);
}
