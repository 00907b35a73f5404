/*
 * UI languages: Auto is 0, and explicit languages are numbered from 1 upward.
 */
namespace _talraNo.Data.Settings;

public enum SelectedLanguage
{
    Auto = 0,
    Cs = 1,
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
    Zh
}
