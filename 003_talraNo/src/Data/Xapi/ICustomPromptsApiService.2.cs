using _talraNo.Data.Network.Http;
using System;
using System.Collections.Generic;
using System.Reactive;

namespace _talraNo.Data.Xapi
{
    /// <summary>
    /// PromptCall plays a prompt file at the given extension.
    /// </summary>
    public interface ICustomPromptsApiService
    {
        IObservable<DownloadProgress> UploadCustomPrompts(string profileGuid, string filePath, string fileName);
        IObservable<string> PromptCall(string profileGuid, string ext, string fileName);
        IObservable<IEnumerable<XapiCustomPromptModel>> GetCustomPrompts(string profileGuid);
        IObservable<Unit> DeleteCustomPrompt(string profileGuid, string fileName);
    }
}
