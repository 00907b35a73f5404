/*
 * Current-user xapi calls: generate a prov link, and upload a greeting with progress.
 */
using _talraNo.Data.Network.Http;

namespace _talraNo.Data.Xapi;

public interface IMyUserApiService
{
    public IObservable<string> MyUserGenerateProvLink(string profileGuid);

    public IObservable<DownloadProgress> MyUserUploadGreeting(string profileGuid,
        string filePath, string fileName);
}
