/*
 * BLF label mode: Initials (0, the default) or FullName.
 */
namespace _talraNo.Data.Shell.BLF;

public enum SelectedBlfViewOption
{
    Initials = 0,
    FullName
}
