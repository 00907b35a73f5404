using System;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Network.MyPhone;
using JetBrains.Annotations;

namespace _talraNo.Data.Greeting;

[PublicAPI]
public sealed record GreetingDownloadRequest : DownloadRequest
{
    /// <summary>
    /// The file name fills the placeholder after percent-escaping, e.g. "my greeting.wav" becomes
    /// "my%20greeting.wav".
    /// </summary>
    private const string RelativeUrlPattern = "xapi/v1/MyUser/DownloadGreeting/{0}";

    public GreetingDownloadRequest(string myNumber, string domain, string profileGuid, string fileName, string localPath)
        : base(profileGuid, GetRelativeUrl(fileName), fileName, DownloadSecureType.TokenHeader, localPath, domain, myNumber,
            null, RelativeEndpointType.FQDN)
    {
    }

    private static string GetRelativeUrl(string fileName)
    {
        // Escaping keeps spaces, slashes and other reserved characters in the name from changing
        // the URL path.
        string escapedFileName = Uri.EscapeDataString(fileName);
        return string.Format(RelativeUrlPattern, escapedFileName);
    }
}
