/*
 * Holds a selected language, defaulting to En with translation "LangEnglish", and exposes that
 * enum value as the integer Id.
 */
using _talraNo.Platform;
using MyPhone;

namespace _talraNo.Data.Settings;

public class AppLanguage
{
    public int Id
    {
        get
        {
            return (int)SelectedLanguage;
        }
    }
    public SelectedLanguage SelectedLanguage {  get; set; } = SelectedLanguage.En;
    public string Translation { get; set; } = "LangEnglish";
}
