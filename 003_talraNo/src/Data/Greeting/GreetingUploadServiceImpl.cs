using _talraNo.Data.Network.Http;
using _talraNo.Data.Xapi;

namespace _talraNo.Data.Greeting;

/// <summary>
/// Thin pass-through so greeting uploads can be swapped or faked separately from the session-based
/// requests.
/// </summary>
public class GreetingUploadServiceImpl : IGreetingUploadService
{
    private IMyUserApiService myUserApiService;

    public GreetingUploadServiceImpl(IMyUserApiService _myUserApiService)
    {
        myUserApiService = _myUserApiService;
    }

    /// <summary>
    /// Progress comes straight from the user API; completion on Finished is applied by the caller.
    /// </summary>
    public IObservable<DownloadProgress> Upload(string profileGuid, string filePath, string fileName)
    {
        return myUserApiService.MyUserUploadGreeting(profileGuid, filePath, fileName);
    }
}
