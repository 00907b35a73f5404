using System.Collections.Immutable;
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Controls;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;

namespace _talraNo.Data.Greeting;

/// <summary>
/// Talks to the phone system through a connected session per profile; every public method emits one
/// result (or error) and then completes, because each stream ends with Take(1).
/// </summary>
public class GreetingServiceImpl : IGreetingService, IPromptCallService
{
    private IMyPhoneManager myPhoneManager;
    private IGreetingUploadService greetingUploadService;

    public GreetingServiceImpl(IMyPhoneManager _myPhoneManager, IGreetingUploadService _greetingUploadService)
    {
        myPhoneManager = _myPhoneManager;
        greetingUploadService = _greetingUploadService;
    }

    public IObservable<DownloadProgress> Upload(string profileGuid, string filePath, string fileName)
    {
        // Completes the progress stream on the first report marked Finished, so callers waiting
        // for completion are not held open by the upload source.
        return greetingUploadService.Upload(profileGuid, filePath, fileName)
            .TakeUntil(x => x.Finished);
    }

    /// <summary>
    /// Asks the server for the greetings folder once; a failure reaches the caller as an error.
    /// </summary>
    public IObservable<Unit> UpdateGreetingsFromServer(string profileGuid) => GetGreetingFiles(profileGuid).Take(1).SelectUnit();

    public IObservable<ImmutableList<GreetingFile>> GetGreetingFiles(string profileGuid)
    {
        // SwitchMap drops a request in flight if a new session arrives; Take(1) then keeps only
        // the first response.
        return myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
            .SwitchMap(session =>
            {
                var getFolderRequest = new RequestGetFolder
                {
                    Folder = UsersFolder.GreetingsFolder
                };

                return session.PerformRequest(getFolderRequest.ToGm()).Select(gm =>
                {
                    // A reply without a folder listing is turned into an error rather than an
                    // empty list.
                    if (gm.GetFolderResponse is null) throw new Exception("Response does not contain recordings");

                    var noGreeting = GreetingFile.CreateDefault();
                    var files = gm.GetFolderResponse.Files.Select(file => new GreetingFile(file, false)).ToArray();

                    // The "no greeting" entry always comes first, so an empty folder still yields
                    // a one-item list.
                    var all = new[] { noGreeting }.Concat(files).ToImmutableList();

                    return all;
                });
            }).Take(1);
    }

    public IObservable<Unit> DeleteGreeting(string profileGuid, string fileName)
    {
        return myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
            .SwitchMap(session =>
            {
                var currentProfileRequest = new RequestDeleteFile
                {
                    Folder = UsersFolder.GreetingsFolder,
                    File = fileName
                };

                return session.PerformRequest(currentProfileRequest.ToGm()).SelectUnit();
            }).Take(1);
    }

    public IObservable<Unit> CallForPrompt(string profileGuid, string fileName)
    {
        return myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
            .SwitchMap(session =>
            {
                var recordGreetingRequest = new RequestRecordVMGreetingFromPhone
                {
                    FileName = fileName,
                };

                return session.PerformRequest(recordGreetingRequest.ToGm()).SelectUnit();
            }).Take(1);
    }

    /// <summary>
    /// Sets only the greeting for the given status; the request carries just that one field.
    /// </summary>
    public IObservable<Unit> UpdateGreeting(string profileGuid, GreetingProfileType type, string fileName)
    {
        return myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
            .SwitchMap(session =>
            {
                var getRequest = CreateRequestSetGreetings(type, fileName);

                return session.PerformRequest(getRequest.ToGm()).SelectUnit();
            }).Take(1);
    }

    /// <summary>
    /// Maps each status to its request field: Dnd goes to OutOfOffice, CustomAvailable to Custom1,
    /// CustomAway to Custom2. Any other enum value throws.
    /// </summary>
    private static RequestSetGreetings CreateRequestSetGreetings(GreetingProfileType type, string fileName)
    {
        return type switch
        {
            GreetingProfileType.Default => new RequestSetGreetings { Default = fileName },
            GreetingProfileType.Available => new RequestSetGreetings { Available = fileName },
            GreetingProfileType.Away => new RequestSetGreetings { Away = fileName },
            GreetingProfileType.Dnd => new RequestSetGreetings { OutOfOffice = fileName },
            GreetingProfileType.CustomAvailable => new RequestSetGreetings { Custom1 = fileName },
            GreetingProfileType.CustomAway => new RequestSetGreetings { Custom2 = fileName },
            _ => throw new InvalidEnumArgumentException($"{type}")
        };
    }

    public IObservable<ImmutableDictionary<GreetingProfileType, GreetingFile>> GetCurrentGreetings(string profileGuid)
    {
        return myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
            .SwitchMap(session =>
            {
                var getGreetings = new RequestGetGreetings();

                return session.PerformRequest(getGreetings.ToGm()).Select(gm =>
                {
                    // A reply without greetings is turned into an error; otherwise all six
                    // statuses are always present as keys.
                    if (gm.Greetings is null) throw new Exception("Response does not contain greetings");

                    return ImmutableDictionary.CreateRange(new[]
                    {
                        CreateGreetingFile(GreetingProfileType.Default, gm.Greetings.Default),
                        CreateGreetingFile(GreetingProfileType.Available, gm.Greetings.Available),
                        CreateGreetingFile(GreetingProfileType.Away, gm.Greetings.Away),
                        CreateGreetingFile(GreetingProfileType.Dnd, gm.Greetings.OutOfOffice),
                        CreateGreetingFile(GreetingProfileType.CustomAvailable, gm.Greetings.Custom1),
                        CreateGreetingFile(GreetingProfileType.CustomAway, gm.Greetings.Custom2),
                    });
                });
            }).Take(1);
    }

    /// <summary>
    /// A null or empty file name from the phone system means no greeting is assigned, shown as the
    /// default entry.
    /// </summary>
    private static KeyValuePair<GreetingProfileType, GreetingFile> CreateGreetingFile(GreetingProfileType greetingProfileType, string fileName)
    {
        var greetingFile = string.IsNullOrEmpty(fileName)
            ? GreetingFile.CreateDefault()
            : new GreetingFile(fileName, false);

        return KeyValuePair.Create(greetingProfileType, greetingFile);
    }
}
