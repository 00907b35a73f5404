using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Controls;
using _talraNo.Data.Greeting;
using _talraNo.Data.Util;

namespace _talraNo.Data.OverrideOfficeHours;

public class PromptUploadOverrideOfficeHoursService(IOverrideOfficeHoursService _overrideOfficeHoursService)
    : IPromptUploadService
{
    public IObservable<Unit> CreateUploadAndSaveStream(string profileGuid, string filePath, string fileName)
    {
        // Checked here before AddWavToFileName runs on the name.
        ArgumentException.ThrowIfNullOrEmpty(fileName);
        var promptFileName = fileName.AddWavToFileName();
        // Progress updates are dropped; the stream emits once for each progress item that reports
        // Finished.
        return _overrideOfficeHoursService.UploadCustomPrompts(profileGuid, filePath, promptFileName)
            .Where(x => x.Finished)
            .SelectUnit();
    }

    public IObservable<ImmutableArray<PromptFile>> GetFiles(string profileGuid)
    {
        // Goes through the overload with no selected name, so the first file comes back marked as
        // selected.
        return _overrideOfficeHoursService.GetPrompts(profileGuid)
            .Select(prompts => prompts.Select(PromptFile.Create).ToImmutableArray());
    }
}
