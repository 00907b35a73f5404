/*
 * Supplies application constants: names from localized resources, fixed version strings, and
 * lazily computed values for the package version, user agent and maximum input length.
 */
namespace _talraNo.Data.Util;

public class ConstantProviderImpl : IConstantProvider
{
    private readonly Lazy<string> _version = new(GetVersion);
    private readonly Lazy<string> _userAgent;
    private readonly Lazy<int> _maxInputLen;

    public ConstantProviderImpl(ILocalizationService localizationService)
    {
        // On first access the user agent appends Version directly to UserAgentAppName, with no
        // separator between them.
        _userAgent = new Lazy<string>(() => UserAgentAppName + Version);
        // With IsBeta false, the display name uses the same resource key as AppName.
        AppDisplayName = localizationService.GetString(IsBeta ? "AppNameBeta/Text" : "t_AppName/Text");
        AppName = localizationService.GetString("t_AppName/Text");
        // Resolved on the first read of MaxUserInputLength rather than at construction. It throws
        // if the resource key is absent, and the cast throws if the stored value is not a boxed
        // int.
        _maxInputLen = new Lazy<int>(() =>
        {
            if (Microsoft.UI.Xaml.Application.Current.Resources.TryGetValue("MaxUserInputLength", out var maxLength) is false)
            {
                throw new Exception($"The max input length must be set");
            }
            return (int) maxLength;
        });
    }

    public string AppDisplayName { get; }
    public string AppName { get; }
    public string UserAgentAppName => "BRIVOLIAPhone for Windows";
    public string Version => _version.Value;
    public string UserAgent => _userAgent.Value;
    public bool MustAcceptLicense => true;
    public bool IsBeta => false;
    public string MarketingVersion => "5.6";
    public string BuildNumber => "1162";
    public int MaxUserInputLength => _maxInputLen.Value;

    private static string GetVersion()
    {
        var packageVersion = Windows.ApplicationModel.Package.Current?.Id?.Version;
        if (packageVersion == null) return "1.0.0.0";
        var version = packageVersion.Value;
        return $"{version.Major}.{version.Minor}.{version.Build}.{version.Revision}";
    }
}
