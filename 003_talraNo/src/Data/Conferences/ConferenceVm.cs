using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Windows.Input;
using _talraNo.Data.Conferences;
using _talraNo.Data.Shell;
using _talraNo.Data.Shell.Navigation.SharedViewModels;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Platform;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Conferences;

public class ConferenceVm : BaseReactiveActivatableVm
{
    private readonly IClipboard _clipboard;
    private readonly INavigationService _navigationService;
    private readonly IAppLauncher _appLauncher;
    private readonly ILocalizationService _localizationService;
    private readonly IConferenceService _conferenceService;
    private readonly IActiveConferenceService _activeConferenceService;

    public SharedConferenceVm Shared { get; }

    [ObservableAsProperty] public bool HasParticipants { get; }

    [ObservableAsProperty] public string? StartTime { get; }

    [ObservableAsProperty] public string? EndTime { get; }

    [ObservableAsProperty] public bool CanManageParticipants { get; }

    [ObservableAsProperty] public bool ShowPin { get; }
    [ObservableAsProperty] public bool ShowStartEndTime { get; }
    [ObservableAsProperty] public string? ParticipantsLabel { get; }

    public ReactiveCommand<Unit, Unit> CopyPin { get; }
    public ReactiveCommand<Unit, OperationResult<Unit>> Join { get; }
    public ReactiveCommand<Unit, Unit> DeleteConference { get; }
    public ICommand MuteParticipant { get; }
    public ICommand UnmuteParticipant { get; }
    public ICommand ReconnectParticipant { get; }
    public ICommand DisconnectParticipant { get; }
    public ICommand OpenContactPicker { get; }
    /// <summary>
    /// The view handles this to ask the user; only a confirmed result lets the deletion go ahead.
    /// </summary>
    public Interaction<Unit, InteractionResult> DeleteConfirmation { get; } = new();
    
    public ConferenceVm(
        IConferenceService conferenceService,
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory,
        IClipboard clipboard,
        ISharedVmStorage sharedVmStorage,
        INavigationService navigationService,
        IAppLauncher appLauncher,
        ILocalizationService localizationService, 
        IActiveConferenceService activeConferenceService,
        IAsserts asserts
    ) : base(schedulerProvider, loggerFactory.Get<ConferenceVm>(), asserts)
    {
        this.InitInstanceCounter(this);
        
        _conferenceService = conferenceService;
        _clipboard = clipboard;
        _navigationService = navigationService;
        _appLauncher = appLauncher;
        _localizationService = localizationService;
        _activeConferenceService = activeConferenceService;

        Shared = sharedVmStorage.Get<SharedConferenceVm>();
        
        CopyPin = CreateCopyPinCommand();
        Join = CreateJoinCommand();
        DeleteConference = CreateDeleteConfCommand();
        OpenContactPicker = CreateOpenContactPickerCommand();
        
        MuteParticipant = CreateMuteParticipantCommand();
        UnmuteParticipant = CreateUnmuteParticipantCommand();
        ReconnectParticipant = CreateReconnectParticipantCommand();
        DisconnectParticipant = CreateDisconnectParticipantCommand();
        
        SetupProperties();
    }

    private void SetupProperties()
    {
        this.WhenActivated(subscriptions =>
        {
            // Watches the item count with an initial value so HasParticipants is set as soon as
            // the view activates.
            Shared.Items
                .WhenValueChanged(list => list.Count, notifyOnInitialValue: true)
                .Select(participantsCount => participantsCount > 0)
                .ToPropertySollavex(this, vm => vm.HasParticipants)
                .DisposeWith(subscriptions);

            // A missing start time becomes an empty string rather than null, so bindings always
            // get text.
            Shared.WhenValueChanged(vm => vm.StartTime, notifyOnInitialValue: true)
                .Select(startTime => startTime.HasValue ? DateTimeUtils.FormatGeneral(startTime.Value) : string.Empty)
                .ToPropertySollavex(this, vm => vm.StartTime)
                .DisposeWith(subscriptions);
            
            Shared.WhenValueChanged(vm => vm.EndTime, notifyOnInitialValue: true)
                .Select(endTime => endTime.HasValue ? DateTimeUtils.FormatGeneral(endTime.Value) : string.Empty)
                .ToPropertySollavex(this, vm => vm.EndTime)
                .DisposeWith(subscriptions);
            
            // Participants can be managed either in a running conference or in a schedule that
            // accepts additions.
            Shared.WhenAnyValue(vm => vm.IsActive, vm => vm.CanAddParticipantsToSchedule,
                    (isActive, canAddToSchedule) => isActive || canAddToSchedule)
                .DistinctUntilChanged()
                .ToPropertySollavex(this, vm => vm.CanManageParticipants)
                .DisposeWith(subscriptions);
            
            // WhereNotNull means ShowPin keeps its previous value while Conference is null, rather
            // than flipping to false.
            Shared.WhenValueChanged(vm => vm.Conference)
                .WhereNotNull()
                .Select(conf => !conf.IsMyPrivate)
                .DistinctUntilChanged()
                .ToPropertySollavex(this, vm => vm.ShowPin)
                .DisposeWith(subscriptions);
            
            // Same source and rule as ShowPin; both follow whether the conference is the user's
            // private one.
            Shared.WhenValueChanged(vm => vm.Conference)
                .WhereNotNull()
                .Select(conf => !conf.IsMyPrivate)
                .DistinctUntilChanged()
                .ToPropertySollavex(this, vm => vm.ShowStartEndTime)
                .DisposeWith(subscriptions);
            
            // Switches to the live counts only while the conference is active; SwitchMap drops the
            // previous inner subscription, so leaving the active state stops watching participant
            // state changes.
            Shared.WhenValueChanged(vm => vm.IsActive)
                .SwitchMap(isActive =>
                {
                    if (!isActive) return Observable.Return(_localizationService.GetString("t_ConfParticipantsList/Text"));
                    return Shared.Participants
                        .Connect()
                        .AutoRefresh(vm => vm.State)
                        .QueryWhenChanged()
                        .Select(query =>
                        {
                            // A participant with no State counts as inactive. Example: 5
                            // participants with 3 in an active state gives (3, 5) for the label.
                            var activeCount = query.Items.Count(item => item.State?.IsActive ?? false);
                            return (activeCount, query.Count);
                        })
                        .DistinctUntilChanged()
                        .Select(count => _localizationService.GetString("t_ConfParticipantsNumber/Text", count.Item1, count.Item2));
                })
                .ToPropertySollavex(this, vm => vm.ParticipantsLabel)
                .DisposeWith(subscriptions);
        });
    }

    private ReactiveCommand<Unit, Unit> CreateCopyPinCommand()
    {
        return CreateDisposableCommand(() =>
        {
            return OnErrorShowDialogAsync(async () =>
            {
                var pin = Shared.Pin;
                // An empty or missing PIN leaves the clipboard untouched.
                if (string.IsNullOrEmpty(pin)) return;

                await _clipboard.SetTextAsync(pin);
            }, "Copy pin");
        });
    }
    
    private ReactiveCommand<Unit, OperationResult<Unit>> CreateJoinCommand()
    {
        return CreateDisposableCommand(() =>
        {
            // SwitchMap keeps only the latest join outcome; a dialer navigation emits no value,
            // while opening a URL yields the result of the launch.
            return Shared.Join()
                .SwitchMap(result => result.Then(joinResult =>
                    joinResult switch
                    {
                        JoinResult.NavigateToDialer navigate => RxExtensions.EmptyFromAction<OperationResult<Unit>>(() =>
                            {
                                _navigationService.NavigateToDialer(number: navigate.Number);
                            }),

                        JoinResult.OpenUrl c => _appLauncher.OpenUriInDefaultAppAsync(c.Url)
                            .ToObservable()
                            .ToOperationResultWithValue(),

                        _ => throw new Exception("Unknown JoinResult")
                    }
                ))
                .OnErrorShowDialogAndComplete(vm: this, streamName: "Join");
        });
    }
    
    
    private ReactiveCommand<Unit, Unit> CreateDeleteConfCommand()
    {
        return CreateDisposableCommand((Unit _) =>
        {
            // Without Args there is nothing to identify the conference by, so the command
            // completes without asking the user.
            if (Shared.Args == null) return Observable.Empty<Unit>();
            
            // Confirm the deletion
            return DeleteConfirmation.HandleOn(Unit.Default, SchedulerProvider.Main)
                .SwitchMap(result =>
                {
                    if (!result.IsConfirmed) return RxExtensions.EmptyUnit;
                    // Conference is read again after the dialog because it can change while the
                    // confirmation is shown.
                    if (Shared.Conference == null) return RxExtensions.EmptyUnit;
                    
                    var profileGuid = Shared.Args.ProfileGuid;
                    var scheduleId = Shared.Args.ScheduleId;
                    var pin = Shared.Args.Pin;
                    var confId = Shared.Args.ConfId;
                    var confType = Shared.Conference.ConfType;
                    var isActive = Shared.IsActive;
                    // The active flag is passed along, so the deletion depends on whether the
                    // conference is running at the time of confirmation.
                    return _conferenceService.DeleteConference(profileGuid, scheduleId, pin, confId, confType, isActive);
                })
                .SelectUnit()
                .Do(_ =>
                {
                    // Going back is preferred; when there is no back stack, the conference list
                    // page is opened directly.
                    if (_navigationService.CanGoBack)
                    {
                        _navigationService.GoBack();
                        return;
                    }
                    _navigationService.NavigateToConferenceListPage(true);
                })
                .OnErrorShowDialogAndComplete(this, "Cancel conference");
        });
    }
        
    private ReactiveCommand<Unit, Unit> CreateOpenContactPickerCommand()
    {
        return ReactiveCommand.Create(() =>
        {
            // Participants are added to the running conference.
            _navigationService.NavigateToAddConfParticipantsPage(new AddConfParticipantsVmArgs(ExistingConference: true));
        });
    }
    
    private ReactiveCommand<IConfParticipantItem, Unit> CreateMuteParticipantCommand()
    {
        return CreateDisposableCommand((IConfParticipantItem participant) =>
        {
            // Check if conference is not null
            if(Shared.Conference == null || !participant.ConferenceParticipantId.HasValue) 
                return Observable.Return(Unit.Default);
            
            // The same service call handles mute and unmute; true mutes the participant.
            return _activeConferenceService.MuteParticipant(Shared.Conference.ProfileGuid, Shared.Conference.Pin, participant.ConferenceParticipantId.GetValueOrThrow(), true)
                .OnErrorShowDialogAndComplete(this, "Mute");
        });
    }

    private ReactiveCommand<IConfParticipantItem, Unit> CreateUnmuteParticipantCommand()
    {
        return CreateDisposableCommand((IConfParticipantItem participant) =>
        {
            // Check if conference is not null
            if(Shared.Conference == null || !participant.ConferenceParticipantId.HasValue) 
                return Observable.Return(Unit.Default);
            
            // Passing false unmutes through the same service call as mute.
            return _activeConferenceService.MuteParticipant(Shared.Conference.ProfileGuid, Shared.Conference.Pin, participant.ConferenceParticipantId.GetValueOrThrow(), false)
                .OnErrorShowDialogAndComplete(this, "Unmute");
        });
    }
    
    private ReactiveCommand<IConfParticipantItem, Unit> CreateReconnectParticipantCommand()
    {
        return CreateDisposableCommand((IConfParticipantItem participant) =>
        {
            // Check if conference is not null
            if(Shared.Conference == null || string.IsNullOrEmpty(participant.ConferenceParticipantNumber)) 
                return Observable.Return(Unit.Default);
            
            return _activeConferenceService.AddParticipant(Shared.Conference.ProfileGuid, Shared.Conference.Pin, participant.ConferenceParticipantNumber)
                .OnErrorShowDialogAndComplete(this, "Reconnect");
        });
    }
    
    private ReactiveCommand<IConfParticipantItem, Unit> CreateDisconnectParticipantCommand()
    {
        return CreateDisposableCommand((IConfParticipantItem participant) =>
        {
            // Check if conference is not null
            if(Shared.Conference == null || !participant.ConferenceParticipantId.HasValue) 
                return Observable.Return(Unit.Default);
            
            // Dropping by participant id removes the participant from the running conference.
            return _activeConferenceService.DropParticipant(Shared.Conference.ProfileGuid, Shared.Conference.Pin, participant.ConferenceParticipantId.GetValueOrThrow())
                .OnErrorShowDialogAndComplete(this, "Disconnect");
        });
    }
}
