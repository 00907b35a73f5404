namespace _talraNo.Data.Shell.BLF;

/// <summary>
/// What information should be displayed on the tile?
/// Migrated from setting: <code>SelectedShowName</code> of type <code>blfViewTypeEnum</code>
/// </summary>
public enum SelectedBlfViewOption
{
    /// <summary>
    /// Initials is zero, so it is the default option.
    /// </summary>
    Initials,
    FullName
}
