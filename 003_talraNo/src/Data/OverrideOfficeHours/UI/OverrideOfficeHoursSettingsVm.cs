using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using _talraNo.Controls.ExtensionSelectors;
using _talraNo.Controls.Selectors;
using _talraNo.Data.Contacts;
using _talraNo.Data.FileManager;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Platform;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Extensions;
using ReactiveUI.Validation.Helpers;
using Unit = System.Reactive.Unit;

namespace _talraNo.Data.OverrideOfficeHours.UI;

public sealed class OverrideOfficeHoursSettingsVm : BaseReactiveActivatableVm
{
    public readonly string SelectedSystemExtensionName;
    public readonly string SelectedExtensionName;
    public readonly IObservable<string> ErrorMessageStream;

    private readonly ILocalizationService _localizationService;
    private readonly IProfileRegistry _profileRegistry;
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly IOverrideOfficeHoursService _overrideOfficeHoursService;
    private readonly IPathProvider _pathProvider;
    private readonly IFileManager _fileManager;
    private readonly IExplorerService _explorerService;
    private readonly INavigationService _navigationService;
    private readonly IObservable<IRefreshPromptReason> _refreshPromptListStream;
    private readonly IObservable<ImmutableArray<CustomPromptFile>> _customPromptsStream;
    private readonly IObservable<ImmutableDictionary<CustomPromptFile, DownloadFileStatus>>
        _fileDownloadStatusStream;

    private readonly IObservable<bool> _selectedExtensionValidationStream;
    private readonly IObservable<bool> _selectedSystemExtensionValidationStream;
    private readonly IObservable<OverridingModeItem> _selectedModeStream;
    private readonly IObservable<OverridingDestinationItem> _selectedDestinationStream;
    private readonly IObservable<OverridingDestinationItem> _selectedCustomModeDestinationStream;
    private readonly Subject<Exception> _errorSubject;

    private readonly Interaction<Unit, InteractionResult<string>> _recordPromptDialog;
    private readonly Interaction<Unit, string> _filePicker;
    private readonly Interaction<Unit, InteractionResult> _promptCallDialog;
    private readonly Interaction<Unit, InteractionResult> _itemDeletionInteraction;

    public IInteraction<Unit, InteractionResult<string>> RecordPromptDialog => _recordPromptDialog;
    public IInteraction<Unit, string> FilePicker => _filePicker;
    public IInteraction<Unit, InteractionResult> PromptCallDialog => _promptCallDialog;
    public IInteraction<Unit, InteractionResult> ItemDeletionInteraction => _itemDeletionInteraction;

    public RegularExtensionSelectorVm RegularExtensionSelector { get; }
    public SystemExtensionSelectorVm SystemExtensionSelector { get; }
    public DynamicSelectorVm<OverridingDepartmentItem> DepartmentSelector { get; }
    public DynamicSelectorVm<AnnouncementPromptItem> PromptSelector { get; }
    public StaticSelectorVm<OverridingModeItem> ModeSelector { get; set; }
    public StaticSelectorVm<OverridingDurationItem> DurationSelector { get; set; }
    public StaticSelectorVm<OverridingDestinationItem> DestinationSelector { get; set; }

    [ObservableAsProperty] public bool IsDurationSelectorVisible { get; }
    [ObservableAsProperty] public bool IsDestinationSelectorVisible { get; }
    [ObservableAsProperty] public bool IsRegularExtensionPickerVisible { get; }
    [ObservableAsProperty] public bool IsSystemExtensionPickerVisible { get; }
    [ObservableAsProperty] public bool IsPlayAnnouncementPickerVisible { get; }
    [ObservableAsProperty] public bool IsSystemExtensionVoiceMailAllowed { get; }
    [ObservableAsProperty] public string CurrentRuleText { get; }

    [Reactive] public bool IsVoiceMailSelected { get; set; }
    [Reactive] public ContactNumberItem SelectedExtension { get; set; }
    [Reactive] public bool ExtensionTouched { get; set; }
    [Reactive] public ContactNumberItem SelectedSystemExtension { get; set; }
    [Reactive] public bool SystemExtensionTouched { get; set; }

    public ReactiveCommand<CustomPromptFile, OperationResult> DeletePromptCommand { get; }
    public ReactiveCommand<CustomPromptFile, OperationResult> DownloadPromptCommand { get; }
    public ReactiveCommand<Unit, InteractionResult<string>> RecordPromptCommand { get; }
    public ReactiveCommand<Unit, OperationResult<string>> UploadFileCommand { get; }
    public ReactiveCommand<Unit, OperationResult> SaveCommand { get; }
    public ICommand CallForPromptCommand { get; }
    public ReactiveCommand<CustomPromptFile, OperationResult> RevealInExplorer { get; }

    public OverrideOfficeHoursSettingsVm(
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory,
        IAsserts asserts,
        ILocalizationService localizationService,
        IProfileRegistry profileRegistry,
        IMyPhoneManager myPhoneManager,
        IOverrideOfficeHoursService overrideOfficeHoursService,
        IPathProvider pathProvider,
        IFileManager fileManager,
        IExplorerService explorerService,
        INavigationService navigationService,
        RegularExtensionSelectorVm regularExtensionSelector,
        SystemExtensionSelectorVm systemExtensionSelector
    ) : base(schedulerProvider, loggerFactory.Get<OverrideOfficeHoursSettingsVm>(), asserts)
    {
        _localizationService = localizationService;
        _profileRegistry = profileRegistry;
        _myPhoneManager = myPhoneManager;
        _overrideOfficeHoursService = overrideOfficeHoursService;
        _pathProvider = pathProvider;
        _fileManager = fileManager;
        _explorerService = explorerService;
        _navigationService = navigationService;

        // The page names the validated properties through these fields.
        SelectedExtensionName = nameof(SelectedExtension);
        SelectedSystemExtensionName = nameof(SelectedSystemExtension);

        _errorSubject = new Subject<Exception>().DisposeWith(Disposables);

        _recordPromptDialog = new Interaction<Unit, InteractionResult<string>>();
        _filePicker = new Interaction<Unit, string>();
        _promptCallDialog = new Interaction<Unit, InteractionResult>();
        _itemDeletionInteraction = new Interaction<Unit, InteractionResult>();

        RegularExtensionSelector = regularExtensionSelector;
        SystemExtensionSelector = systemExtensionSelector;
        DepartmentSelector = new DynamicSelectorVm<OverridingDepartmentItem>(schedulerProvider, asserts);
        PromptSelector = new DynamicSelectorVm<AnnouncementPromptItem>(schedulerProvider, asserts);
        ModeSelector = new StaticSelectorVm<OverridingModeItem>(GetModeItems());
        DurationSelector = new StaticSelectorVm<OverridingDurationItem>(GetDurationItems());
        DestinationSelector = new StaticSelectorVm<OverridingDestinationItem>(GetDestinationItems());

        _selectedModeStream = ModeSelector.GetSelectedItemStream(true);
        _selectedDestinationStream = DestinationSelector.GetSelectedItemStream(true);
        // The destination counts only in the custom operator mode; in any other mode it is null.
        _selectedCustomModeDestinationStream = _selectedModeStream.SwitchMap(mode =>
            mode.Type == OverridingModeType.CustomOperator
                ? _selectedDestinationStream
                : Observable.Return<OverridingDestinationItem>(null));
        _selectedExtensionValidationStream = GetSelectedExtensionValidationStream();
        _selectedSystemExtensionValidationStream = GetSelectedSystemExtensionValidationStream();

        DeletePromptCommand = ReactiveCommand.CreateFromObservable<CustomPromptFile, OperationResult>(ProcessDeletePromptCommand);
        DownloadPromptCommand = ReactiveCommand.CreateFromObservable<CustomPromptFile, OperationResult>(ProcessDownloadCommand);
        RevealInExplorer = ReactiveCommand.CreateFromObservable<CustomPromptFile, OperationResult>(ProcessRevealInExplorerCommand);
        UploadFileCommand = ReactiveCommand.CreateFromObservable(ProcessUploadCommand);
        SaveCommand = ReactiveCommand.CreateFromObservable(ProcessSaveCommand);
        // The record and call dialogs are raised on the main scheduler because the view answers
        // them with dialogs.
        RecordPromptCommand = ReactiveCommand.CreateFromObservable(() =>
            _recordPromptDialog.HandleOn(Unit.Default, schedulerProvider.Main));
        var callForPrompt = ReactiveCommand.CreateFromObservable(() =>
            _promptCallDialog.HandleOn(Unit.Default, schedulerProvider.Main));
        CallForPromptCommand = callForPrompt;

        // An upload or a recording names its new file; a deletion or a call recording reloads the
        // plain list.
        _refreshPromptListStream = Observable.Merge(
            UploadFileCommand.Select(IRefreshPromptReason.Create),
            RecordPromptCommand.Select(IRefreshPromptReason.Create),
            DeletePromptCommand.Select(_ => (IRefreshPromptReason)new IRefreshPromptReason.ListUpdated()),
            callForPrompt.Select(_ => (IRefreshPromptReason)new IRefreshPromptReason.ListUpdated()));
        _customPromptsStream = GetCustomPromptFilesStream().Replay(1).RefCount();
        _fileDownloadStatusStream = GetFileDownloadStatusStream().Replay(1).RefCount();

        ErrorMessageStream = _profileRegistry.GetActiveProfileGuidStream()
            .SwitchMap(GetErrorStream)
            .Select(e => e.Message);

        this.WhenActivated((CompositeDisposable subscriptions) =>
        {
            BindSelectors(subscriptions);
            BindVisibility(subscriptions);
            BindValidation(subscriptions);

            GetSelectedGroupSavedOverride()
                .ToPropertyEx(this, vm => vm.CurrentRuleText)
                .DisposeWith(subscriptions);
        });
    }

    private void BindSelectors(CompositeDisposable subscriptions)
    {
        RegularExtensionSelector.Activator.Activate().DisposeWith(subscriptions);

        SystemExtensionSelector.Activator.Activate().DisposeWith(subscriptions);

        DepartmentSelector.Activate(GetDepartmentItemStream()).DisposeWith(subscriptions);

        PromptSelector.Activate(GetAnnouncementPromptItemStream()).DisposeWith(subscriptions);
    }

    private void BindVisibility(CompositeDisposable subscriptions)
    {
        // The Default mode restores normal hours, so it needs no duration.
        _selectedModeStream
            .Select(selectedMode => selectedMode.Type != OverridingModeType.Default)
            .DistinctUntilChanged()
            .ToPropertyEx(this, vm => vm.IsDurationSelectorVisible)
            .DisposeWith(subscriptions);

        _selectedModeStream
            .Select(selectedMode => selectedMode.Type == OverridingModeType.CustomOperator)
            .DistinctUntilChanged()
            .ToPropertyEx(this, vm => vm.IsDestinationSelectorVisible)
            .DisposeWith(subscriptions);

        // The destination may be null before a choice is made, so each picker stays hidden until a
        // matching destination is picked.
        _selectedCustomModeDestinationStream
            .Select(selectedDestination => selectedDestination != null &&
                                           selectedDestination.Type ==
                                           OverridingDestinationType.RegularExtension)
            .DistinctUntilChanged()
            .ToPropertyEx(this, vm => vm.IsRegularExtensionPickerVisible)
            .DisposeWith(subscriptions);

        _selectedCustomModeDestinationStream
            .Select(selectedDestination => selectedDestination != null &&
                                           selectedDestination.Type ==
                                           OverridingDestinationType.SystemExtension)
            .DistinctUntilChanged()
            .ToPropertyEx(this, vm => vm.IsSystemExtensionPickerVisible)
            .DisposeWith(subscriptions);

        _selectedCustomModeDestinationStream
            .Select(selectedDestination => selectedDestination != null &&
                                           selectedDestination.Type ==
                                           OverridingDestinationType.PlayAnnouncement)
            .DistinctUntilChanged()
            .ToPropertyEx(this, vm => vm.IsPlayAnnouncementPickerVisible)
            .DisposeWith(subscriptions);

        // Voicemail is allowed only for a system extension that is a queue or ring group;
        // switching destination drops the inner subscription on the selected system extension.
        _selectedDestinationStream
            .SwitchMap(selectedDestination =>
            {
                if (selectedDestination.Type != OverridingDestinationType.SystemExtension)
                {
                    return Observable.Return(false);
                }

                return this.WhenValueChanged(vm => vm.SelectedSystemExtension)
                    .Select(selectedSystemExt => selectedSystemExt?.ExtensionType is NumberType.Queue or
                        NumberType.RingGroup);
            })
            .DistinctUntilChanged()
            .ToPropertyEx(this, item => item.IsSystemExtensionVoiceMailAllowed)
            .DisposeWith(subscriptions);
    }

    private void BindValidation(CompositeDisposable subscriptions)
    {
        this.ValidationRule(viewModel => viewModel.SelectedExtension, _selectedExtensionValidationStream,
            _localizationService.GetString("t_FieldIsRequired/Text"))
            .DisposeWith(subscriptions);

        this.ValidationRule(viewModel => viewModel.SelectedSystemExtension,
            _selectedSystemExtensionValidationStream,
            _localizationService.GetString("t_FieldIsRequired/Text"))
            .DisposeWith(subscriptions);
    }

    private IObservable<OperationResult> ProcessRevealInExplorerCommand(CustomPromptFile file)
    {
        // Revealing first resolves where the downloaded file sits; failures inside the lookup or
        // explorer call are only logged and do not fail the command.
        return CreateCustomPromptDownloadRequest(file)
            .Do(greetingRequest => _fileManager.GetPublicStorageFolderPath(greetingRequest)
                .OnFailure(ex =>
                    Logger.Error(ex, "Failed to download the prompt and fetch its file path."))
                .OnSuccess(downloadedFileInfo =>
                {
                    _explorerService.OpenFolderAndSelectFile(downloadedFileInfo.MediaPath,
                            downloadedFileInfo.FileName)
                        .OnFailure(ex =>
                            Logger.Error(ex, "Failed to reveal the prompt's file in the explorer."));
                })).ToOperationResult()
            .OnFailure(e => Logger.Error(e, "Failed to create download request for revealing prompt in explorer"));
    }

    private IObservable<OperationResult> ProcessDeletePromptCommand(CustomPromptFile file)
    {
        // The deletion dialog is raised on the main scheduler. A declined confirmation ends as
        // success with nothing deleted.
        return _itemDeletionInteraction.HandleOn(Unit.Default, SchedulerProvider.Main)
            .SwitchMap(result =>
            {
                if (!result.IsConfirmed)
                {
                    return Observable.Return(Unit.Default);
                }

                return _profileRegistry.GetActiveProfileGuidStream().Take(1)
                    .SwitchMap(guid =>
                    {
                        if (string.IsNullOrEmpty(guid))
                        {
                            return Observable.Empty<Unit>();
                        }

                        // The local copy is removed only after the server delete succeeds, so a
                        // server failure leaves the local file untouched.
                        return _overrideOfficeHoursService.DeletePrompt(guid, file.FileName)
                            .SwitchMap(_ => ProcessDeleteLocalFile(file))
                            .SelectUnit();
                    });
            })
            .ToOperationResult()
            .OnFailure(e => Logger.Error(e, "Failed to delete prompt file from server"));
    }

    private IObservable<OperationResult> ProcessDeleteLocalFile(CustomPromptFile customPromptFile)
    {
        return CreateCustomPromptDownloadRequest(customPromptFile)
            .SwitchMap(_fileManager.Delete)
            .ToOperationResult()
            .OnFailure(e => Logger.Error(e, "Failed to delete local prompt file"));
    }

    private IObservable<OperationResult> ProcessDownloadCommand(
        CustomPromptFile customPromptFile)
    {
        // RunDownloading only starts the download; progress and errors are reported through the
        // file manager's status and error streams.
        return CreateCustomPromptDownloadRequest(customPromptFile)
            .Do(_fileManager.RunDownloading)
            .ToOperationResult()
            .OnFailure(e => Logger.Error(e, "Failed to download prompt file"));
    }

    private IObservable<OperationResult<string>> ProcessUploadCommand()
    {
        return _profileRegistry.GetActiveProfileGuidStream().Take(1)
            .SwitchMap(guid =>
            {
                if (string.IsNullOrEmpty(guid))
                {
                    return Observable.Empty<string>();
                }

                // A cancelled picker yields null, which WhereNotNull drops, so the command
                // completes with no upload.
                return _filePicker.Handle(Unit.Default)
                    .Take(1)
                    .WhereNotNull()
                    .SwitchMap(filePath =>
                    {
                        string fileName = Path.GetFileName(filePath);

                        // Upload progress is ignored; the file name is emitted only once the
                        // upload reports Finished.
                        return _overrideOfficeHoursService
                            .UploadCustomPrompts(guid, filePath, fileName)
                            .Where(x => x.Finished)
                            .Select(_ => fileName);
                    });
            })
            .ToOperationResultWithValue()
            .Do(x => x.OnFailure(e => Logger.Error(e, "Failed to upload prompt file")));
    }

    private IObservable<OperationResult> ProcessSaveCommand()
    {
        return _profileRegistry.GetActiveProfileGuidStream().Take(1)
            .SwitchMap(guid =>
            {
                if (string.IsNullOrEmpty(guid))
                {
                    // With no active profile the save completes as a success with nothing sent, so
                    // the caller cannot tell it apart from a real save.
                    return Observable.Return(Unit.Default);
                }

                // Take(1) makes Save send exactly one rule built from the current selections;
                // without it every later selector change would post another save to the server.
                return CreateRuleStream().Take(1)
                    .SwitchMap(rule => _overrideOfficeHoursService.Save(guid, rule));
            })
            .ToOperationResult()
            .OnFailure(e => Logger.Error(e, "Failed to save"));
    }

    private IObservable<OfficeHoursForwardingRule> CreateRuleStream()
    {
        // Each emission of department, mode or duration rebuilds the rule; a missing department,
        // mode or duration throws InvalidOperationException, which reaches SaveCommand as a failed
        // OperationResult instead of a rule with empty fields.
        return DepartmentSelector.GetSelectedItemStream(true)
            .CombineLatest(ModeSelector.GetSelectedItemStream(true),
                DurationSelector.GetSelectedItemStream(true),
                (selectedGroup, selectedMode, selectedDuration) => (selectedGroup,
                    selectedMode, selectedDuration))
            .SwitchMap((combineParameters) =>
            {
                var groupId = combineParameters.selectedGroup?.Department.Id ??
                              throw new InvalidOperationException("Id is null");
                var modeType = combineParameters.selectedMode?.Type ??
                               throw new InvalidOperationException("Type is null");
                var durationType = combineParameters.selectedDuration?.Type ??
                                   throw new InvalidOperationException("Type is null");
                return CreateCustomDestinationStream(modeType)
                    .Select(customDestination =>
                    {
                        return new OfficeHoursForwardingRule(groupId, durationType,
                            modeType, customDestination);
                    });
            });
    }

    private IObservable<ICustomDestination?> CreateCustomDestinationStream(
        OverridingModeType modeType)
    {
        // Only the custom operator mode carries a destination; all other modes produce a rule
        // whose destination is null.
        if (modeType != OverridingModeType.CustomOperator)
        {
            return Observable.Return<ICustomDestination?>(null);
        }

        return DestinationSelector.GetSelectedItemStream(true)
            .SwitchMap(selectedDestination =>
            {
                var destinationType = selectedDestination?.Type ??
                                      throw new
                                          InvalidOperationException("destinationType is not OverridingDestinationType");

                // RegularExtension and SystemExtension both become a Dn carrying the chosen number
                // and the voicemail flag; an unset extension throws here, so the validation rules
                // must block saving first.
                return destinationType switch
                {
                    OverridingDestinationType.RegularExtension => Observable.Return(
                        new ICustomDestination.Dn(SelectedExtension?.Number ??
                                                  throw new
                                                      InvalidOperationException(
                                                          "SelectedExtension is null"),
                            IsVoiceMailSelected)),
                    OverridingDestinationType.SystemExtension => Observable.Return(
                        new ICustomDestination.Dn(SelectedSystemExtension?.Number ??
                                                  throw new
                                                      InvalidOperationException(
                                                          "SelectedSystemExtension is null"),
                            IsVoiceMailSelected)),
                    OverridingDestinationType.PlayAnnouncement =>
                        PromptSelector.GetSelectedItemStream(true).Select(selectedPrompt =>
                        {
                            return new ICustomDestination.Prompt(selectedPrompt?.File.FileName ??
                                                                 throw new
                                                                     InvalidOperationException(
                                                                         "File is null or empty"));
                        }),
                    OverridingDestinationType.SendBusy => Observable.Return(ICustomDestination
                        .Busy),
                    _ => throw new InvalidOperationException(
                        $"Unsupported destination type {destinationType} for custom operator mode.")
                };
            });
    }

    private IObservable<IImmutableList<OverridingDepartmentItem>> GetDepartmentItemStream()
    {
        // Departments reload on every profile change; with no active profile the selector receives
        // an empty list.
        return _profileRegistry.GetActiveProfileGuidStream()
            .SwitchMap(guid =>
            {
                if (string.IsNullOrEmpty(guid))
                {
                    return Observable.Return(ImmutableList<OverridingDepartmentItem>.Empty);
                }

                return _overrideOfficeHoursService.GetDepartments(guid)
                    .Select(departments => departments.Select((department, index) =>
                        new OverridingDepartmentItem(department)).ToImmutableList());
            })
            .OnErrorComplete(error =>
            {
                Logger.Error(error, "Failed to get departments for Override Office Hours.");
                _errorSubject.OnNext(error);
            });
    }

    private IObservable<ImmutableArray<CustomPromptFile>> GetCustomPromptFilesStream()
    {
        // Switching profile cancels the previous profile's prompt fetches; with no profile the
        // list is empty instead of an error.
        return _profileRegistry.GetActiveProfileGuidStream().SwitchMap(guid =>
            {
                if (string.IsNullOrEmpty(guid))
                {
                    return Observable.Return(ImmutableArray<CustomPromptFile>.Empty);
                }

                // The list loads once at start through ListInited, then reloads on every refresh
                // reason; ItemNew passes the new file name to GetPrompts, and every other reason
                // fetches the plain list.
                return _refreshPromptListStream.StartWith(new IRefreshPromptReason.ListInited())
                    .SwitchMap<IRefreshPromptReason, ImmutableArray<CustomPromptFile>>(
                        refreshReason => refreshReason switch
                        {
                            IRefreshPromptReason.ItemNew newItem => _overrideOfficeHoursService
                                .GetPrompts(guid, newItem.fileName),
                            _ => _overrideOfficeHoursService.GetPrompts(guid),
                        });
            })
            .OnErrorComplete(error =>
            {
                Logger.Error(error, "Failed to get prompts for Override Office Hours.");
                _errorSubject.OnNext(error);
            });
    }

    private IObservable<ImmutableDictionary<CustomPromptFile, DownloadFileStatus>>
        GetFileDownloadStatusStream()
    {
        // For every prompt file in the current list, one status stream is combined into a
        // dictionary keyed by file. SwitchMap drops the previous per-file subscriptions whenever
        // the list changes. A file whose status cannot be read shows as ReadyForDownloading.
        return _customPromptsStream.SwitchMap(files => files.Select(file =>
                CreateCustomPromptDownloadRequest(file).SwitchMap(_fileManager.GetFileStatusStream)
                    .UnwrapSuccessfulOrDefault(DownloadFileStatus.ReadyForDownloading)
                    .Select(status => KeyValuePair.Create(file, status))
                    .DistinctUntilChanged())
            .CombineLatest()
            .Select(list => list.ToDictionary().ToImmutableDictionary()));
    }

    private IObservable<IImmutableList<AnnouncementPromptItem>>
        GetAnnouncementPromptItemStream()
    {
        return _customPromptsStream.Select(prompts => prompts
                .Select(prompt => new AnnouncementPromptItem(SchedulerProvider, prompt,
                    _fileDownloadStatusStream, prompt.IsSelected))
                .ToImmutableList())
            .OnErrorComplete(error =>
            {
                Logger.Error(error, "Failed to create prompts itmes for Override Office Hours.");
                _errorSubject.OnNext(error);
            });
    }

    private IObservable<bool> GetSelectedExtensionValidationStream()
    {
        return ModeSelector.GetSelectedItemStream(true)
            .CombineLatest(DestinationSelector.GetSelectedItemStream(true),
                this.WhenValueChanged(vm => vm.SelectedExtension), (selectedModel,
                    selectedDestinationType,
                    selectedExtension) =>
                {
                    // Outside custom operator mode, or for another destination type, a missing
                    // extension is never an error.
                    if (selectedModel?.Type is not OverridingModeType.CustomOperator)
                    {
                        return true;
                    }

                    return selectedDestinationType?.Type is not OverridingDestinationType.RegularExtension
                           || selectedExtension is not null;
                });
    }

    private IObservable<bool> GetSelectedSystemExtensionValidationStream()
    {
        return ModeSelector.GetSelectedItemStream(true)
            .CombineLatest(DestinationSelector.GetSelectedItemStream(true),
                this.WhenValueChanged(vm => vm.SelectedSystemExtension), (selectedModel,
                    selectedDestinationType,
                    selectedExtension) =>
                {
                    // Same rule as the regular extension check, applied to the system extension
                    // destination.
                    if (selectedModel?.Type is not OverridingModeType.CustomOperator)
                    {
                        return true;
                    }

                    return selectedDestinationType?.Type is not OverridingDestinationType.SystemExtension
                           || selectedExtension is not null;
                });
    }

    private IObservable<string> GetSelectedGroupSavedOverride()
    {
        return DepartmentSelector.GetSelectedItemStream().Select(selectedGroupItem =>
        {
            var department = selectedGroupItem.Department;

            // The current override is shown only while it is active and not yet expired; otherwise
            // the text is empty.
            if (department.ModeType != OverridingModeType.Default &&
                department.OverrideExpiresAt > DateTimeOffset.UtcNow)
            {
                return
                    $"{_localizationService.GetString("t_CurrentOfficeHours/Text")} {GetModeTranslation(department.ModeType)} {_localizationService.GetString("t_Until/Text")} {department.OverrideExpiresAt.FormatGeneral()}";
            }

            return string.Empty;
        }).OnErrorComplete(error =>
        {
            Logger.Error(error, "Failed to current override description");
            _errorSubject.OnNext(error);
        });
    }

    private IObservable<CustomPromptDownloadRequest> CreateCustomPromptDownloadRequest(
        CustomPromptFile customPromptFile)
    {
        // Builds one request from the active profile and its connected session. Take(1) stops
        // after the first request so later session changes do not repeat download, delete or
        // reveal. With no profile nothing is emitted and the calling command finishes without
        // doing anything.
        return _profileRegistry.GetActiveProfileStream()
            .SwitchMap(profile =>
            {
                if (profile is null)
                {
                    return Observable.Empty<CustomPromptDownloadRequest>();
                }

                return _myPhoneManager.ConnectedSessionOrErrorStream(profile.Guid)
                    .Select(session =>
                    {
                        var downloadPath = _pathProvider.GetCustomPromptsDownloadsPath(
                            profile.Number, session.ServerUri.Host, customPromptFile.FileName);

                        // A path that cannot be built is rethrown so the calling command reports
                        // it as a failure.
                        if (downloadPath.IsFailure())
                        {
                            throw downloadPath.Error;
                        }

                        return new CustomPromptDownloadRequest
                        (
                            profile.Guid,
                            profile.Number,
                            session.ServerUri.Host,
                            customPromptFile.DownloadLink,
                            customPromptFile.FileName,
                            downloadPath.Value
                        );
                    });
            })
            .Take(1);
    }

    /// <summary>
    /// Default is placed last, after the actual override modes.
    /// </summary>
    private IImmutableList<OverridingModeItem> GetModeItems() => ImmutableList.Create([
        new OverridingModeItem(OverridingModeType.Opened,
            GetModeTranslation(OverridingModeType.Opened)),
        new OverridingModeItem(OverridingModeType.Closed,
            GetModeTranslation(OverridingModeType.Closed)),
        new OverridingModeItem(OverridingModeType.Break,
            GetModeTranslation(OverridingModeType.Break)),
        new OverridingModeItem(OverridingModeType.Holiday,
            GetModeTranslation(OverridingModeType.Holiday)),
        new OverridingModeItem(OverridingModeType.CustomOperator,
            GetModeTranslation(OverridingModeType.CustomOperator)),
        new OverridingModeItem(OverridingModeType.Default,
            GetModeTranslation(OverridingModeType.Default)),
    ]);

    private string GetModeTranslation(OverridingModeType overridingModeType)
    {
        return overridingModeType switch
        {
            OverridingModeType.Opened => _localizationService.GetString("t_OverrideIsOpen/Text"),
            OverridingModeType.Closed => _localizationService.GetString("t_OverrideIsClosed/Text"),
            OverridingModeType.Break => _localizationService.GetString("t_OverrideIsBreak/Text"),
            OverridingModeType.Holiday => _localizationService.GetString(
                "t_OverrideIsHoliday/Text"),
            OverridingModeType.CustomOperator => _localizationService.GetString(
                "t_OverrideCustomHours/Text"),
            OverridingModeType.Default => _localizationService.GetString(
                "t_SetOfficeBackToDefaultHours/Text"),
            _ => throw new InvalidEnumArgumentException(nameof(OverridingModeType),
                (int)overridingModeType, typeof(OverridingModeType))
        };
    }

    private IImmutableList<OverridingDurationItem> GetDurationItems() => ImmutableList.Create([
        new OverridingDurationItem(OverridingDurationType.FifteenMinutes,
            _localizationService.GetString("t_OverrideProfile15min/Text")),
        new OverridingDurationItem(OverridingDurationType.ThirtyMinutes,
            _localizationService.GetString("t_OverrideProfile30min/Text")),
        new OverridingDurationItem(OverridingDurationType.OneHour,
            _localizationService.GetString("t_OverrideProfile1hour/Text")),
        new OverridingDurationItem(OverridingDurationType.TwoHours,
            _localizationService.GetString("t_OverrideProfile2hours/Text")),
        new OverridingDurationItem(OverridingDurationType.TwelveHours,
            _localizationService.GetString("t_OverrideProfile12hours/Text")),
        new OverridingDurationItem(OverridingDurationType.OneDay,
            _localizationService.GetString("t_OverrideProfile1day/Text")),
        new OverridingDurationItem(OverridingDurationType.TwoDays,
            _localizationService.GetString("t_OverrideProfile2days/Text")),
        new OverridingDurationItem(OverridingDurationType.OneWeek,
            _localizationService.GetString("t_OverrideProfile1week/Text")),
        new OverridingDurationItem(OverridingDurationType.TwoWeeks,
            _localizationService.GetString("t_OverrideProfile2week/Text")),
        new OverridingDurationItem(OverridingDurationType.ThreeWeeks,
            _localizationService.GetString("t_OverrideProfile3week/Text")),
        new OverridingDurationItem(OverridingDurationType.OneMonth,
            _localizationService.GetString("t_OverrideProfile1month/Text")),
    ]);

    private IImmutableList<OverridingDestinationItem> GetDestinationItems() => ImmutableList.Create([
        new OverridingDestinationItem(OverridingDestinationType.RegularExtension,
            _localizationService.GetString("t_ExtNumber/Text")),
        new OverridingDestinationItem(OverridingDestinationType.SystemExtension,
            _localizationService.GetString("t_SystemExtension/Text")),
        new OverridingDestinationItem(OverridingDestinationType.SendBusy,
            _localizationService.GetString("t_SendBusy/Text")),
        new OverridingDestinationItem(OverridingDestinationType.PlayAnnouncement,
            _localizationService.GetString("t_PlayAnnouncementAndEndCall/Text")),
    ]);

    /// <summary>
    /// Without a profile no errors are collected. Otherwise failures from every command, from
    /// downloads for this profile and from the data streams are merged into one stream for display.
    /// </summary>
    private IObservable<Exception> GetErrorStream(string guid)
    {
        if (string.IsNullOrEmpty(guid))
        {
            return Observable.Empty<Exception>();
        }

        return Observable.Merge(
            SaveCommand
                .Where(result => result.IsFailure())
                .Select(result => result.Error),
            UploadFileCommand
                .Where(result => result.IsFailure())
                .Select(result => result.Error),
            RevealInExplorer
                .Where(result => result.IsFailure())
                .Select(result => result.Error),
            DeletePromptCommand
                .Where(result => result.IsFailure())
                .Select(result => result.Error),
            DownloadPromptCommand
                .Where(result => result.IsFailure())
                .Select(result => result.Error),
            _fileManager.GetDownloadingErrorStream(guid),
            _errorSubject
        );
    }
}
