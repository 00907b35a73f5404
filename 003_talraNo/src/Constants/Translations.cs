namespace _talraNo.Constants;

/// <summary>
/// Names of the resource strings (Strings/en-US/*.resw) the code reads with nameof.
/// </summary>
public static class Translations
{
    public const string Install3CXMobileApps = nameof(Install3CXMobileApps);
    public const string AndroidManualUri = nameof(AndroidManualUri);
}
