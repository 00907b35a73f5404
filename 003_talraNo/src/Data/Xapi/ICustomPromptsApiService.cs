/*
 * Custom prompt xapi calls per profile: upload with progress, a prompt call to an extension
 * returning a string, listing, and deletion by file name.
 */
using System.Reactive;
using _talraNo.Data.Network.Http;

namespace _talraNo.Data.Xapi;

public interface ICustomPromptsApiService
{
    public IObservable<DownloadProgress> UploadCustomPrompts(string profileGuid, string filePath, string fileName);

    public IObservable<string> PromptCall(string profileGuid, string ext, string fileName);

    public IObservable<IEnumerable<XapiCustomPromptModel>> GetCustomPrompts(string profileGuid);

    public IObservable<Unit> DeleteCustomPrompt(string profileGuid, string fileName);
}
