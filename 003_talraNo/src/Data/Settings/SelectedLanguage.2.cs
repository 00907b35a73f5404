/*
 * Lists selectable UI languages; Auto is first and so the default value.
 */
namespace _talraNo.Data.Settings;

public enum SelectedLanguage
{
    Auto,
    Cs,
    De,
    En,
    EnGb,
    Es,
    Fr,
    It,
    Ja,
    Nl,
    Pl,
    Pt,
    PtBr,
    Ru,
    Tr,
    Zh,
}
