namespace _talraNo.Platform;

/// <summary>
/// For use in pure platform-specific classes.
/// It should be noted that the platform may forbid the retrieval of every path combination, regardless of permissions
/// <see cref="Windows.Storage.ApplicationData.Current.LocalFolder"/>
/// </summary>
internal interface IPlatformPathProvider
{
    /// <summary>
    /// Returns the app's local folder path as a string.
    /// </summary>
    Task<string> GetInternalAppDirPathAsync();
}
