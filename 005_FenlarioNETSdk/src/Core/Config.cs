namespace Fenlario.NET.Sdk.Core;

/// <summary>
/// Who uses the SDK: the app id, and the name the device connector shows for the softphone.
/// </summary>
public class Config
{
    public Config(string appId, string appName, string publisher)
    {
        AppId = appId;
        AppName = appName;
        Publisher = publisher;
    }

    public string AppId { get; }

    public string AppName { get; }

    public string Publisher { get; }
}
