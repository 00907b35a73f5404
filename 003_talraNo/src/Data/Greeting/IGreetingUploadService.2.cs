using System;
using _talraNo.Data.Network.Http;

namespace _talraNo.Data.Greeting
{
    /// <summary>
    /// Upload alone, for callers that need nothing else from greetings.
    /// </summary>
    public interface IGreetingUploadService
    {
        IObservable<DownloadProgress> Upload(string profileGuid, string filePath, string fileName);
    }
}
