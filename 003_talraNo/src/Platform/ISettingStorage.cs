namespace _talraNo.Platform;

/// <summary>
/// Represents underlying settings storage used by <see cref="ISettingsService"/>.
/// <br />
/// all paths for existing local files should go through ResolvePath() - or use the IPlatformPathProvider interface,
/// which does the same thing
/// </summary>
public interface ISettingStorage
{
    /// <summary>
    /// Untyped object storage. Callers must cast the result, which may be null.
    /// </summary>
    object? Get(string key);

    void Set(string key, object value);
}
