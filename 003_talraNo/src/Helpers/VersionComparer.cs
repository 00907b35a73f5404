namespace _talraNo.Helpers;

/// <summary>
/// The app's version as the about dialog shows it: the assembly version, flagged when the build is
/// not an official (release) one.
/// </summary>
public static class VersionComparer
{
    public static string VersionNameWithOfficialFlag =>
#if DEBUG
        $"{Version} (unofficial)";
#else
        Version;
#endif

    private static string Version => typeof(VersionComparer).Assembly.GetName().Version?.ToString() ?? string.Empty;
}
