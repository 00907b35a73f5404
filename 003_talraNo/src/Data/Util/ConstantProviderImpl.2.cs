using System;
using _talraNo.Phone;
using Windows.ApplicationModel;

namespace _talraNo.Data.Util;

/// <summary>
/// Provides constants
/// </summary>
public class ConstantProviderImpl : IConstantProvider
{
    private readonly Lazy<string>
        _version = new Lazy<string>(GetVersion);

    private readonly Lazy<string>
        _userAgent;

    /// <summary>
    /// Initialize instance of the <see cref="ConstantProviderImpl"/> class.
    /// </summary>
    public ConstantProviderImpl()
    {
        // Set in the constructor rather than as a field initializer because the lambda reads
        // instance properties, which a field initializer may not reference.
        _userAgent = new Lazy<string>(() => AppName + Version);
    }

    public string AppName
    {
        get
        {
            return "BRIVOLIAPhone for Windows";
        }
    }

    public string Version
    {
        get
        {
            return _version.Value;
        }
    }

    public string UserAgent
    {
        get
        {
            return _userAgent.Value;
        }
    }

    public bool MustAcceptLicense
    {
        get
        {
            return true;
        }
    }

    private static string GetVersion()
    {
        PackageVersion? version = Package.Current?.Id?.Version;
        if (version is {} ver)
        {
            return $"{ver.Major}.{ver.Minor}.{ver.Build}.{ver.Revision}";
        }

        return "1.0.0.0";
    }
}
