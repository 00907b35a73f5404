/*
 * Fetches provisioning file text, given an access token and a base URL.
 */
using _talraNo.Data.Network.MyPhone.Authentication;

namespace _talraNo.Data.Profiles;

public interface IMyPhoneProvisioning
{
    IObservable<string> GetProvisionFileFromMyPhone(AccessToken accessToken, Uri baseUrl);
}
