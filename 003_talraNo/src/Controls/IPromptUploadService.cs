using System;
using System.Collections.Immutable;
using System.Reactive;

namespace _talraNo.Controls
{
    /// <summary>
    /// Uploads a prompt file and saves it to a profile, and lists that profile's prompt files.
    /// </summary>
    public interface IPromptUploadService
    {
        IObservable<Unit> CreateUploadAndSaveStream(string profileGuid, string filePath, string fileName);

        IObservable<ImmutableArray<PromptFile>> GetFiles(string profileGuid);
    }
}
