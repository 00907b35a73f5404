using System;
using _talraNo.Data.Network.Http;

namespace _talraNo.Data.Xapi
{
    /// <summary>
    /// Creates a provisioning link and uploads a greeting for the current user.
    /// </summary>
    public interface IMyUserApiService
    {
        IObservable<string> MyUserGenerateProvLink(string profileGuid);
        IObservable<DownloadProgress> MyUserUploadGreeting(string profileGuid, string filePath, string fileName);
    }
}
