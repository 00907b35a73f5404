using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Network.MyPhone;

namespace _talraNo.Data.OverrideOfficeHours;

/// <summary>
/// Custom prompt downloads always authenticate with a token header and resolve the relative URL
/// against the domain as an FQDN.
/// </summary>
public sealed record CustomPromptDownloadRequest : DownloadRequest
{
    public CustomPromptDownloadRequest(string profileGuid, string myNumber, string domain, string relativeUrl,
        string fileName, string localPath) : base(profileGuid, relativeUrl, fileName,
        DownloadSecureType.TokenHeader, localPath, domain, myNumber, EndpointType: RelativeEndpointType.FQDN)
    {
    }
}
