namespace _talraNo.Data.Util;

/// IConstantProvider provides the application constants (strings and numbers),
/// which values were defined during project building.
public interface IConstantProvider
{
    string AppName { get; }

    string AppDisplayName { get; }

    string UserAgentAppName { get; }

    /// <summary>
    /// Version, MarketingVersion and BuildNumber are three separate strings.
    /// </summary>
    public string Version { get; }

    public string MarketingVersion { get; }

    string BuildNumber { get; }

    string UserAgent { get; }

    bool MustAcceptLicense { get; }

    bool IsBeta { get; }

    public int MaxUserInputLength { get; }
}
