using System;
using _talraNo.Data.Network.MyPhone.Authentication;

namespace _talraNo.Data.Profiles
{
    /// <summary>
    /// Returns the provisioning file as a string.
    /// </summary>
    public interface IMyPhoneProvisioning
    {
        IObservable<string> GetProvisionFileFromMyPhone(AccessToken accessToken, Uri baseUrl);
    }
}
