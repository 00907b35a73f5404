/*
 * Maps the Windows primary language override to and from the app's SelectedLanguage values.
 * InitializeAsync reads the current override once and stores it as both Language and
 * InitialLanguage, so the two differ only after SetLanguageAsync writes a new override. Both
 * methods finish synchronously and return an already completed task.
 */
using System;
using System.Threading.Tasks;
using _talraNo.Data.Settings;
using Windows.Globalization;
using Windows.Storage;

namespace _talraNo.Platform.Windows;

internal class WindowsLanguageSelectorImpl : ILanguageSelector {
    public SelectedLanguage Language { get; private set; }
        
    public Task InitializeAsync() {
        Language = FromLangCode(ApplicationLanguages.PrimaryLanguageOverride);
        InitialLanguage = Language;
        return Task.CompletedTask;
    }

    public Task SetLanguageAsync(SelectedLanguage language) {
        Language = language;
        // Auto is written as null instead of a code, and FromLangCode reads any unmatched code
        // back as Auto.
        ApplicationLanguages.PrimaryLanguageOverride = ToLangCode(language);
        return Task.CompletedTask;
    }

    public SelectedLanguage InitialLanguage { get; private set; }
        
    /// <summary>
    /// Codes are written with capital letters, which FromLangCode accepts because it lowercases
    /// before matching; an enum value not listed here throws.
    /// </summary>
    private static string? ToLangCode(SelectedLanguage lang) {
        return lang switch {
            SelectedLanguage.Auto => null,
            SelectedLanguage.Cs => "Cs",
            SelectedLanguage.De => "De",
            SelectedLanguage.En => "En",
            SelectedLanguage.EnGb => "En-GB",
            SelectedLanguage.Es => "Es",
            SelectedLanguage.Fr => "Fr",
            SelectedLanguage.It => "It",
            SelectedLanguage.Ja => "Ja",
            SelectedLanguage.Nl => "Nl",
            SelectedLanguage.Pl => "Pl",
            SelectedLanguage.Pt => "Pt",
            SelectedLanguage.PtBr => "Pt-BR",
            SelectedLanguage.Ru => "Ru",
            SelectedLanguage.Tr => "Tr",
            SelectedLanguage.Zh => "Zh-CN",
            _ => throw new ArgumentOutOfRangeException(nameof(lang), lang, "Unknown language enum")
        };
    }

    /// <summary>
    /// Matching ignores case through ToLower: an override of "en-GB" becomes "en-gb" and yields
    /// EnGb. Both "zh" and "zh-cn" give Zh, and any other code, such as a regional variant not
    /// listed like "fr-CA", gives Auto.
    /// </summary>
    private static SelectedLanguage FromLangCode(string code) {
        return code.ToLower() switch {
            "cs" => SelectedLanguage.Cs,
            "de" => SelectedLanguage.De,
            "en" => SelectedLanguage.En,
            "en-gb" => SelectedLanguage.EnGb,
            "es" => SelectedLanguage.Es,
            "fr" => SelectedLanguage.Fr,
            "it" => SelectedLanguage.It,
            "ja" => SelectedLanguage.Ja,
            "nl" => SelectedLanguage.Nl,
            "pl" => SelectedLanguage.Pl,
            "pt" => SelectedLanguage.Pt,
            "pt-br" => SelectedLanguage.PtBr,
            "ru" => SelectedLanguage.Ru,
            "tr" => SelectedLanguage.Tr,
            "zh" or "zh-cn" => SelectedLanguage.Zh,
            _ => SelectedLanguage.Auto
        };
    }
}
