using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using _talraNo.Data.FileManager;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Platform;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Greeting.UI;

public class GreetingVm : BaseReactiveActivatableVm
{
    private sealed record GreetingSelected(GreetingProfileType GreetingProfileType, string FileName);

    public readonly GreetingSelectorVm DefaultSelectorVm;
    public readonly GreetingSelectorVm AvailableSelectorVm;
    public readonly GreetingSelectorVm AwaySelectorVm;
    public readonly GreetingSelectorVm DNDSelectorVm;
    public readonly GreetingSelectorVm LunchSelectorVm;
    public readonly GreetingSelectorVm BusinessTripSelectorVm;

    private readonly Interaction<Unit, InteractionResult> _itemDeletionInteraction;
    private readonly Interaction<GreetingProfileType, InteractionResult> _itemPromptCreation;
    private readonly Interaction<GreetingProfileType, InteractionResult> _itemPromptCall;
    private readonly Interaction<Unit, string> _filePicker;
    private readonly IObservable<Unit> _refreshListStream;
    private readonly IObservable<ImmutableDictionary<GreetingProfileType, GreetingFile>> _selectedFilesStream;
    private readonly IObservable<ImmutableList<GreetingFile>> _greetingStream;
    private readonly IObservable<ImmutableDictionary<GreetingFile, DownloadFileStatus>> _fileDownloadStatusStream;
    private readonly IObservable<ImmutableDictionary<FwProfileType, FwProfile>> _fwProfilesStream;
    private readonly Subject<Exception> _errorSubject;
    private readonly IExplorerService _explorerService;
    private readonly IFileManager _fileManager;
    private readonly IProfileRegistry _profileRegistry;
    private readonly IGreetingService _greetingService;
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly ILocalizationService _localizationService;
    private readonly IPathProvider _pathProvider;

    public IObservable<string> ErrorMessageStream;

    #region View Properties

    [ObservableAsProperty]
    public string? DefaultTitle { get; }

    [ObservableAsProperty]
    public string? AvailableTitle { get; }

    [ObservableAsProperty]
    public string? AwayTitle { get; }

    [ObservableAsProperty]
    public string? DndTitle { get; }

    [ObservableAsProperty]
    public string? CustomAvailableTitle { get; }

    [ObservableAsProperty]
    public string? CustomAwayTitle { get; }

    [ObservableAsProperty]
    public bool HasWavRecording { get; }

    public IInteraction<Unit, InteractionResult> ItemDeletionInteraction => _itemDeletionInteraction;
    public IInteraction<GreetingProfileType, InteractionResult> ItemPromptCreation => _itemPromptCreation;
    public IInteraction<GreetingProfileType, InteractionResult> ItemPromptCall => _itemPromptCall;
    public IInteraction<Unit, string> FilePicker => _filePicker;
    public ICommand Download { get; }
    public ICommand RevealInExplorer { get; }
    public ReactiveCommand<GreetingProfileType, Unit> UploadFile { get; }
    public ReactiveCommand<GreetingFile, Unit> Delete { get; }
    public ReactiveCommand<GreetingProfileType, InteractionResult> RecordPrompt { get; }
    public ReactiveCommand<GreetingProfileType, InteractionResult> CallForPrompt { get; }

    #endregion

    public GreetingVm(
        ISchedulerProvider schedulerProvider,
        IExplorerService explorerService,
        IFileManager fileManager,
        IProfileRegistry profileRegistry,
        IGreetingService greetingService,
        IFwProfilesService fwProfilesService,
        IMyPhoneManager myPhoneManager,
        ILocalizationService localizationService,
        IPathProvider pathProvider,
        ILoggerFactory loggerFactory,
        IAsserts asserts
    ) : base(schedulerProvider, loggerFactory.Get<GreetingVm>(), asserts)
    {
        // The subject is disposed together with the view model's Subscriptions. ErrorMessageStream
        // passes on only each exception's Message.
        _errorSubject = new Subject<Exception>().DisposeWith(Disposables);
        ErrorMessageStream = _errorSubject.Select(e => e.Message);

        _explorerService = explorerService;
        _fileManager = fileManager;
        _profileRegistry = profileRegistry;
        _greetingService = greetingService;
        _myPhoneManager = myPhoneManager;
        _localizationService = localizationService;
        _pathProvider = pathProvider;

        _itemDeletionInteraction = new Interaction<Unit, InteractionResult>();
        _itemPromptCreation = new Interaction<GreetingProfileType, InteractionResult>();
        _itemPromptCall = new Interaction<GreetingProfileType, InteractionResult>();
        _filePicker = new Interaction<Unit, string>();

        // This runs one server refresh per active profile guid, using SelectMany, so a refresh
        // still running for an older guid is not cancelled. A failed refresh is reported and then
        // still emits a tick, so the file list and selection load from whatever the service
        // already holds.
        _refreshListStream = profileRegistry.GetActiveProfileGuidStream()
            .SelectMany(guid =>
            {
                if (string.IsNullOrEmpty(guid)) return Observable.Empty<Unit>();
                return _greetingService.UpdateGreetingsFromServer(guid)
                    .Catch((Exception e) =>
                    {
                        _errorSubject.OnNext(e);
                        Logger.Error(e, "Failed to update the greetings from the server");

                        return Observable.Return(Unit.Default);
                    });
            });

        // The server refresh has to finish before the selection is read, so this restarts from
        // each refresh tick and then follows the current active profile. An empty guid yields
        // nothing here, so the selectors keep whatever they last had.
        _selectedFilesStream = _refreshListStream
            .SwitchMap(_ => profileRegistry.GetActiveProfileGuidStream())
            .SwitchMap(guid =>
            {
                if (string.IsNullOrEmpty(guid)) return Observable.Empty<ImmutableDictionary<GreetingProfileType, GreetingFile>>();

                return _myPhoneManager.ConnectedSessionOrNullStream(guid)
                    .SwitchMap(session =>
                    {
                        // While there is no connected session, the screen shows nothing selected.
                        // When a session connects, the current selection is fetched again.
                        if (session == null)
                        {
                            return Observable.Return(
                                ImmutableDictionary<GreetingProfileType, GreetingFile>.Empty);
                        }

                        // A failed load is reported and replaced with an empty selection, so the
                        // stream keeps running and the screen stays responsive.
                        return greetingService.GetCurrentGreetings(guid)
                            .OnErrorReturnItem(
                                ImmutableDictionary<GreetingProfileType, GreetingFile>.Empty,
                                e =>
                                {
                                    _errorSubject.OnNext(e);
                                    Logger.Error(e, "Failed to load saved greetings");
                                }
                            );
                    });
            });

        // With no active profile, this maps to an empty dictionary, so the titles fall back to
        // their localized defaults. ToImmutableDictionary throws if two profiles share a Type.
        _fwProfilesStream = profileRegistry.GetActiveProfileGuidStream()
            .SwitchMap(guid => string.IsNullOrEmpty(guid)
                ? Observable.Return(ReadOnlyList<FwProfile>.Empty)
                : fwProfilesService.GetFwProfilesStream(guid)
            )
            .Select(profiles => profiles.ToImmutableDictionary(profile => profile.Type));

        _greetingStream =
            _refreshListStream
                .SwitchMap(_ => profileRegistry.GetActiveProfileGuidStream())
                .SwitchMap(guid =>
                {
                    if (string.IsNullOrEmpty(guid))
                    {
                        return Observable.Return(ImmutableList<GreetingFile>.Empty);
                    }

                    return _myPhoneManager.ConnectedSessionOrNullStream(guid)
                        .SwitchMap(session =>
                        {
                            // With no session, the list is cleared and no server call is made. A
                            // load error is reported and treated as an empty list.
                            if (session == null)
                            {
                                return Observable.Return(ImmutableList<GreetingFile>.Empty);
                            }

                            return greetingService.GetGreetingFiles(guid)
                                .OnErrorReturnItem(
                                    ImmutableList<GreetingFile>.Empty,
                                    e =>
                                    {
                                        _errorSubject.OnNext(e);
                                        Logger.Error(e, "Failed to load the greeting file list");
                                    }
                                );
                        });
                });

        // This holds one download status per listed file, keyed by the file. When the list
        // changes, every per-file stream is rebuilt. CombineLatest only emits once each file has a
        // status, and for an empty list it yields no dictionary at all.
        _fileDownloadStatusStream =
            _greetingStream
                .SwitchMap(files =>
                    files.Select(file =>
                            CreateGreetingDownloadRequest(file.FileName)
                                .SwitchMap(_fileManager.GetFileStatusStream)
                                .UnwrapSuccessfulOrDefault(DownloadFileStatus.ReadyForDownloading)
                                .Select(status => KeyValuePair.Create(file, status))
                                .DistinctUntilChanged())
                        .CombineLatest(list => list.ToDictionary().ToImmutableDictionary())
                );

        // The selectors are built before activation because CreateGreetingUpdate reads their
        // selection streams. They live, and keep their lists, as long as the view model.
        DefaultSelectorVm = new GreetingSelectorVm(SchedulerProvider, asserts, GetSelectedGreetingFileStream(GreetingProfileType.Default)).DisposeWith(Disposables);
        AvailableSelectorVm = new GreetingSelectorVm(SchedulerProvider, asserts, GetSelectedGreetingFileStream(GreetingProfileType.Available)).DisposeWith(Disposables);
        AwaySelectorVm = new GreetingSelectorVm(SchedulerProvider, asserts, GetSelectedGreetingFileStream(GreetingProfileType.Away)).DisposeWith(Disposables);
        DNDSelectorVm = new GreetingSelectorVm(SchedulerProvider, asserts, GetSelectedGreetingFileStream(GreetingProfileType.Dnd)).DisposeWith(Disposables);
        LunchSelectorVm = new GreetingSelectorVm(SchedulerProvider, asserts, GetSelectedGreetingFileStream(GreetingProfileType.CustomAvailable)).DisposeWith(Disposables);
        BusinessTripSelectorVm = new GreetingSelectorVm(SchedulerProvider, asserts, GetSelectedGreetingFileStream(GreetingProfileType.CustomAway)).DisposeWith(Disposables);

        this.WhenActivated((CompositeDisposable subscriptions) =>
        {
            TranslateStatus(GreetingProfileType.Default).ToPropertyEx(this, vm => vm.DefaultTitle).DisposeWith(subscriptions);
            TranslateStatus(GreetingProfileType.Available).ToPropertyEx(this, vm => vm.AvailableTitle).DisposeWith(subscriptions);
            TranslateStatus(GreetingProfileType.Away).ToPropertyEx(this, vm => vm.AwayTitle).DisposeWith(subscriptions);
            TranslateStatus(GreetingProfileType.Dnd).ToPropertyEx(this, vm => vm.DndTitle).DisposeWith(subscriptions);
            TranslateStatus(GreetingProfileType.CustomAvailable).ToPropertyEx(this, vm => vm.CustomAvailableTitle).DisposeWith(subscriptions);
            TranslateStatus(GreetingProfileType.CustomAway).ToPropertyEx(this, vm => vm.CustomAwayTitle).DisposeWith(subscriptions);

            // Selection changes are pushed to the server while the screen is active, and each
            // change cancels the previous update. After the first error this stream completes, so
            // later selection changes are no longer sent until the screen is activated again.
            _profileRegistry.GetActiveProfileGuidStream()
                .SwitchMap(guid =>
                {
                    if (string.IsNullOrEmpty(guid)) return Observable.Empty<Unit>();

                    return CreateGreetingUpdate()
                        .SwitchMap(update => greetingService.UpdateGreeting(guid, update.Item1, update.Item2));
                })
                .OnErrorComplete(e =>
                {
                    _errorSubject.OnNext(e);
                    Logger.Error(e, "Failed to update the greeting file list");
                })
                .Subscribe()
                .DisposeWith(subscriptions);

            profileRegistry.ConnectedSessionOrNullStream(myPhoneManager)
                .Select(session => session != null && session.Capabilities.HasWavJunkHeaderSupport)
                .ToPropertyEx(this, vm => vm.HasWavRecording)
                .DisposeWith(subscriptions);
        });

        var uploadFile = ReactiveCommand.CreateFromObservable<GreetingProfileType, Unit>(ProcessUploadCommand);
        Download = ReactiveCommand.CreateFromObservable<GreetingFile, Unit>(ProcessDownloadCommand);
        RevealInExplorer = ReactiveCommand.CreateFromObservable<GreetingFile, Unit>(ProcessRevealInExplorerCommand);

        UploadFile = uploadFile;
        Delete = ReactiveCommand.CreateFromObservable<GreetingFile, Unit>(ProcessDeleteCommand);
        // The record and call prompts are handled on the main scheduler because the view answers
        // them with dialogs.
        CallForPrompt = ReactiveCommand.CreateFromObservable<GreetingProfileType, InteractionResult>(greetingType => _itemPromptCall.HandleOn(greetingType, schedulerProvider.Main));
        RecordPrompt = ReactiveCommand.CreateFromObservable<GreetingProfileType, InteractionResult>(greetingType => _itemPromptCreation.HandleOn(greetingType, schedulerProvider.Main));
    }

    private IObservable<string> TranslateStatus(GreetingProfileType greetingProfileType)
    {
        return _fwProfilesStream.Select(profilesDictionary =>
        {
            // Only the two custom types can take their name from the profile set on the server.
            // The other types always use localized text.
            if (greetingProfileType == GreetingProfileType.CustomAvailable &&
                profilesDictionary.TryGetValue(FwProfileType.CustomAvailable, out var customAvailable))
            {
                return customAvailable.Name;
            }

            if (greetingProfileType == GreetingProfileType.CustomAway &&
                profilesDictionary.TryGetValue(FwProfileType.CustomAway, out var customAway))
            {
                return customAway.Name;
            }

            return greetingProfileType switch
            {
                GreetingProfileType.Default => _localizationService.GetString("t_Voicemail_GreetingsDefaultTitle/Text"),
                GreetingProfileType.Available => _localizationService.GetString("t_Available/Text"),
                GreetingProfileType.Away => _localizationService.GetString("t_Away/Text"),
                GreetingProfileType.Dnd => _localizationService.GetString("t_DND/Text"),
                GreetingProfileType.CustomAvailable => _localizationService.GetString("t_Lunch/Text"),
                GreetingProfileType.CustomAway => _localizationService.GetString("t_BusinessTrip/Text"),
                _ => throw new ArgumentException($"Unknown value of `{nameof(GreetingProfileType)}` enum - `{greetingProfileType}`")
            };
        });
    }

    private IObservable<(GreetingProfileType, string)> CreateGreetingUpdate()
    {
        return Observable.Merge(
            GetSelectedUpdate(DefaultSelectorVm, GreetingProfileType.Default),
            GetSelectedUpdate(AvailableSelectorVm, GreetingProfileType.Available),
            GetSelectedUpdate(AwaySelectorVm, GreetingProfileType.Away),
            GetSelectedUpdate(DNDSelectorVm, GreetingProfileType.Dnd),
            GetSelectedUpdate(LunchSelectorVm, GreetingProfileType.CustomAvailable),
            GetSelectedUpdate(BusinessTripSelectorVm, GreetingProfileType.CustomAway)
        );
    }

    private static IObservable<(GreetingProfileType, string)> GetSelectedUpdate(GreetingSelectorVm greetingSelectorVm,
        GreetingProfileType greetingProfileType)
    {
        // Passing true to GetSelectedItemStream (the selection already loaded when the screen is
        // activated, as the lists load from construction on), then DistinctUntilChanged and Skip(1),
        // drops the first selection each list produces after a load. Only a change the user makes
        // goes on to UpdateGreeting, so loading the list never sends its own state back to the server.
        return greetingSelectorVm.DynamicSelector.GetSelectedItemStream(true)
            .Select(item => item.File)
            .DistinctUntilChanged()
            .Select(file => (greetingProfileType, file.FileName))
            .Skip(1);
    }

    private IObservable<IImmutableList<GreetingItem>> GetSelectedGreetingFileStream(GreetingProfileType profileType)
    {
        // A selector shows files only when the server names a selected greeting for its profile
        // type. Without that, the list is empty even if files exist. Only the file whose value
        // equals the stored selection is marked selected.
        return _selectedFilesStream.CombineLatest(_greetingStream, (selectedFiles, files) =>
        {
            if (selectedFiles.TryGetValue(profileType, out var selectedFile))
            {
                return files
                    .Select(file =>
                        new GreetingItem(SchedulerProvider, file,file == selectedFile, _fileDownloadStatusStream))
                    .ToImmutableList();
            }

            return ImmutableList<GreetingItem>.Empty;
        });
    }

    /// <summary>
    /// This builds a download request for the active profile and its connected session, and takes
    /// only the first result. With no active profile it completes empty, so the download, reveal
    /// and delete commands do nothing. With no connected session, or when the path lookup fails, it
    /// errors, and each command reports that error.
    /// </summary>
    private IObservable<GreetingDownloadRequest> CreateGreetingDownloadRequest(string fileName)
    {
        return _profileRegistry.GetActiveProfileStream()
            .SwitchMap(profile =>
            {
                if (profile == null) return Observable.Empty<GreetingDownloadRequest>();

                return _myPhoneManager.ConnectedSessionOrErrorStream(profile.Guid)
                    .Select(session =>
                    {
                        var downloadPathResult = _pathProvider.GetGreetingsDownloadsPath(profile.Number, session.ServerUri.Host, fileName);
                        if (downloadPathResult.IsFailure()) throw downloadPathResult.Error;

                        return new GreetingDownloadRequest(profile.Number, session.ServerUri.Host, profile.Guid, fileName, downloadPathResult.Value);
                    });
            })
            .Take(1);
    }

    private IObservable<Unit> ProcessDownloadCommand(GreetingFile file)
    {
        return CreateGreetingDownloadRequest(file.FileName)
            .Do(_fileManager.RunDownloading)
            .SelectUnit()
            .OnErrorComplete(e =>
            {
                _errorSubject.OnNext(e);
                Logger.Error(e, "Failed to download the greeting.");
            });
    }

    private IObservable<Unit> ProcessRevealInExplorerCommand(GreetingFile file)
    {
        // When the folder path or the explorer call fails, it is reported here and the command
        // still completes normally. Stream errors, such as a missing session, go to the outer
        // handler.
        return CreateGreetingDownloadRequest(file.FileName)
            .Do(greetingRequest
                => _fileManager.GetPublicStorageFolderPath(greetingRequest)
                    .OnFailure(ex =>
                    {
                        _errorSubject.OnNext(ex);
                        Logger.Error(ex, "Failed to download the greeting and fetch its file path.");
                    })
                    .OnSuccess(downloadedFileInfo =>
                        _explorerService.OpenFolderAndSelectFile(downloadedFileInfo.Item1, downloadedFileInfo.Item2)
                            .OnFailure(ex =>
                            {
                                _errorSubject.OnNext(ex);
                                Logger.Error(ex, "Failed to reveal the greeting's file in the explorer.");
                            }))
            )
            .SelectUnit()
            .OnErrorComplete(e =>
            {
                _errorSubject.OnNext(e);
                Logger.Error(e, "Failed to reveal greeting in explorer");
            });
    }

    private IObservable<Unit> ProcessDeleteCommand(GreetingFile file)
    {
        // Take(1) closes the command after the first result, because the confirmation and the guid
        // streams could otherwise keep it running. A declined confirmation also finishes it with
        // Unit.
        return _itemDeletionInteraction.HandleOn(Unit.Default, SchedulerProvider.Main)
            .SwitchMap(interactionResult =>
            {
                if (!interactionResult.IsConfirmed) { return Observable.Return(Unit.Default); }

                // The file is removed on the server first and from local storage second. If the
                // server delete fails, the local copy stays. With no active guid, nothing is
                // deleted and the command just finishes.
                return CreateGreetingDownloadRequest(file.FileName)
                    .SwitchMap(greetingFileRequest =>
                        _profileRegistry.GetActiveProfileGuidStream()
                            .SwitchMap(guid =>
                            {
                                if (string.IsNullOrEmpty(guid)) return Observable.Return(Unit.Default);

                                return _greetingService.DeleteGreeting(guid, file.FileName)
                                    .SwitchMap(_ => _fileManager.Delete(greetingFileRequest))
                                    .SelectUnit();
                            })
                    );
            })
            .Take(1)
            .OnErrorComplete(e =>
            {
                _errorSubject.OnNext(e);
                Logger.Error(e, "Failed to delete greeting");
            });
    }

    private IObservable<Unit> ProcessUploadCommand(GreetingProfileType profileType)
    {
        // Only the guid that is active when the command starts is used, so a profile switch while
        // the picker is open does not send the upload to another profile.
        return _profileRegistry.GetActiveProfileGuidStream().Take(1)
            .SwitchMap(guid =>
            {
                if (string.IsNullOrEmpty(guid)) return Observable.Empty<Unit>();

                // A null path, such as a cancelled picker, ends the command without uploading.
                return _filePicker.Handle(Unit.Default).Take(1)
                    .WhereNotNull()
                    .SwitchMap(filePath =>
                    {
                        var fileName = Path.GetFileName(filePath);

                        return _greetingService.Upload(guid, filePath, fileName)
                            .Where(result => result.Finished)
                            .SwitchMap(
                                _ => _greetingService.UpdateGreeting(guid, profileType, fileName)
                            )
                            .OnErrorComplete(e =>
                            {
                                _errorSubject.OnNext(e);
                                Logger.Error(e, "Failed to upload greeting file {Path}", filePath);
                            });
                    });
            })
            .OnErrorComplete(e =>
            {
                _errorSubject.OnNext(e);
                Logger.Error(e, "Failed to upload greeting for profile {Profile}", profileType);
            });
    }

    private IObservable<Exception> GetDownloadingErrorStream(string? guid)
    {
        return string.IsNullOrEmpty(guid)
            ? Observable.Empty<Exception>()
            : _fileManager.GetDownloadingErrorStream(guid);
    }
}
