/*
 * Declares fetching a provisioning file as a string from a base URL using an access token.
 */
using _talraNo.Data.Network.MyPhone.Authentification;

namespace _talraNo.Data.Profiles;

public interface IMyphoneProvisioning
{
    IObservable<string> GetProvisionFileFromMyPhone(AccessToken accessToken, Uri baseUrl);
}
