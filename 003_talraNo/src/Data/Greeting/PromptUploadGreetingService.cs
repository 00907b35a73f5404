using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Controls;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Util;

namespace _talraNo.Data.Greeting;

/// <summary>
/// Upload service bound to one presence status, fixed at construction; every saved upload is
/// assigned to that status.
/// </summary>
public class PromptUploadGreetingService : IPromptUploadService
{
    private IGreetingService greetingService;
    private GreetingProfileType profileType;

    public PromptUploadGreetingService(
        IGreetingService _greetingService,
        GreetingProfileType _profileType)
    {
        greetingService = _greetingService;
        profileType = _profileType;
    }

    public IObservable<Unit> CreateUploadAndSaveStream(string profileGuid, string filePath, string fileName)
    {
        // Throws at once for null or empty names instead of returning an error stream.
        ArgumentException.ThrowIfNullOrEmpty(fileName);
        // The same .wav name is used for both the upload and the assignment, so the assigned
        // greeting is the file just uploaded.
        var wavFileName = fileName.AddWavToFileName();

        return greetingService.Upload(
                profileGuid,
                filePath,
                wavFileName)
            .Where(result => result.Finished)
            .SwitchMap(_ => greetingService.UpdateGreeting(profileGuid, profileType, wavFileName)).SelectUnit();
    }

    public IObservable<ImmutableArray<PromptFile>> GetFiles(string profileGuid)
    {
        return greetingService.GetGreetingFiles(profileGuid)
            .Select(greetingPrompts => greetingPrompts.Select(PromptFile.Create).ToImmutableArray());
    }
}
