using _talraNo.Data.CallForwarding.Enums;
using _talraNo.Data.CallForwarding.Extensions;
using _talraNo.Data.CallForwarding.Models;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;

namespace _talraNo.Data.CallForwarding.UI;

/// <summary>
/// Base screen model. Subclasses add their own switcher saves through UpdateSwitcherSettings. All
/// subscriptions live only while the view is active.
/// </summary>
public abstract class CallForwardingStatusSettingsVm : ReactiveObject, IActivatableViewModel
{
    private readonly ICallForwardingSettingsService _callForwardingSettingsService;
    private readonly ICallForwardingDestinationSettingsUpdateService _callForwardingDestinationSettingsUpdateService;
    /// <summary>
    /// Starts with a value so the first subscription to the settings stream fetches at once, and
    /// each later OnNext asks the settings service to fetch again.
    /// </summary>
    private readonly BehaviorSubject<Unit> _updateTriggerSubj = new(Unit.Default);

    protected readonly ILogger _logger;
    protected readonly ICallForwardingSettingsUpdateService _callForwardingSettingsUpdateService;
    protected readonly ISchedulerProvider _schedulerProvider;

    private readonly IObservable<FwProfileType> _statusTypeStream;
    protected readonly IObservable<CallForwardingSettingsInfo> _settingsInfoStream;

    private readonly Interaction<string, InteractionResult<string>> _customStatusMessageInteraction = new();
    private readonly Interaction<string, InteractionResult<string>> _customProfileNameInteraction = new();
    private readonly Interaction<CallForwardingDestinationSettingsArgs, InteractionResult<CallForwardingDestinationSettings>> _destinationInteraction = new();

    [Reactive] public CallForwardingStatusSettingsArgs Args { get; set; }

    [ObservableAsProperty] public bool SettingsLoaded { get; }
    [ObservableAsProperty] public string MobileNumber { get; }
    [ObservableAsProperty] public FwProfileType? StatusType { get; }
    [ObservableAsProperty] public string CustomStatusMessage { get; }
    [ObservableAsProperty] public string CustomProfileName { get; }
    [ObservableAsProperty] public bool IsCustomProfileNameAllowed { get; }

    [Reactive] public bool AcceptPushNotifications { get; set; }

    public ICommand ShowCustomStatusMessageDialog { get; }
    public ICommand ShowCustomProfileNameDialog { get; }
    public ICommand ShowDestinationSettingsDialog { get; }

    public string NotSetLabel { get; }

    public IInteraction<string, InteractionResult<string>> CustomStatusMessageInteraction => _customStatusMessageInteraction;
    public IInteraction<string, InteractionResult<string>> CustomProfileNameInteraction => _customProfileNameInteraction;
    public IInteraction<CallForwardingDestinationSettingsArgs, InteractionResult<CallForwardingDestinationSettings>> DestinationInteraction => _destinationInteraction;
    public ViewModelActivator Activator { get; } = new ViewModelActivator();

    protected CallForwardingStatusSettingsVm(
        ILogger logger,
        ISchedulerProvider schedulerProvider,
        ICallForwardingSettingsService callForwardingSettingsService,
        ICallForwardingSettingsUpdateService callForwardingSettingsUpdateService,
        ICallForwardingDestinationSettingsUpdateService callForwardingDestinationSettingsUpdateService,
        ILocalizationService localizationService)
    {
        ArgumentNullException.ThrowIfNull(logger);
        ArgumentNullException.ThrowIfNull(schedulerProvider);
        ArgumentNullException.ThrowIfNull(callForwardingSettingsService);
        ArgumentNullException.ThrowIfNull(callForwardingSettingsUpdateService);
        ArgumentNullException.ThrowIfNull(callForwardingDestinationSettingsUpdateService);

        _logger = logger;
        _schedulerProvider = schedulerProvider;
        _callForwardingSettingsService = callForwardingSettingsService;
        _callForwardingSettingsUpdateService = callForwardingSettingsUpdateService;
        _callForwardingDestinationSettingsUpdateService = callForwardingDestinationSettingsUpdateService;

        // Order matters: the settings stream built next switches over the status type stream, so
        // that field must be assigned first.
        _statusTypeStream = GetStatusTypeStream();
        _settingsInfoStream = GetSettingsInfoStream();

        NotSetLabel = localizationService.GetString("t_NotSet/Text");

        // The property maps missing settings to an empty string, so it is null only before the
        // first value is set, and then the command does nothing.
        ShowCustomStatusMessageDialog = ReactiveCommand.CreateFromObservable(
            () => CustomStatusMessage != null
                ? ProcessCustomStatusMessageInteraction(CustomStatusMessage, _customStatusMessageInteraction)
                : Observable.Empty<Unit>()
        );

        ShowCustomProfileNameDialog = ReactiveCommand.CreateFromObservable(
            () => CustomProfileName != null
                ? ProcessCustomProfileNameInteraction(CustomProfileName, _customProfileNameInteraction)
                : Observable.Empty<Unit>()
        );

        // No dialog opens until a settings snapshot has loaded, because the dialog arguments need
        // the loaded mobile number.
        ShowDestinationSettingsDialog = ReactiveCommand.CreateFromObservable<CallForwardingDestinationSettingsType, Unit>(
            destinationSettingsType => SettingsLoaded
                ? ProcessDestinationInteraction(destinationSettingsType, _destinationInteraction)
                : RxExtensions.EmptyUnit
        );

        this.WhenActivated(subscriptions =>
        {
            // A null Args gives a null StatusType, which the status type stream filters out.
            this.WhenValueChanged(args => args.Args)
                .Select(args => args?.FwProfileType)
                .ToPropertyEx(this, vm => vm.StatusType)
                .DisposeWith(subscriptions);

            ObserveSettings(subscriptions);
            ReflectSwitcherSettingsChanges(subscriptions);
            ReflectStatusTypeSetting(subscriptions);
        });

        // Skip(1) drops the first distinct name, the one from the initial load, so this emits only
        // when a save changes the profile name. Publish and RefCount share one upstream
        // subscription among all observers.
        CustomNameUpdatedStream = _settingsInfoStream
            .WhereNotNull()
            .DistinctUntilChanged(info => info.CustomProfileName)
            .Skip(1)
            .SelectUnit()
            .Publish()
            .RefCount();
    }

    protected IObservable<Unit> UpdateSwitcherSettings(CallForwardingSwitcherSettingsType switcherSettingsType, bool value)
    {
        // Take(1) works on the latest loaded snapshot and then completes. If nothing is loaded, it
        // completes with one Unit and saves nothing. A successful save triggers a fresh fetch so
        // the screen shows the stored state. Errors are logged and turned into Unit, so the
        // calling pipeline keeps running.
        return _settingsInfoStream
            .Take(1)
            .SwitchMap(settingsInfo =>
                settingsInfo != null
                    ? _callForwardingSettingsUpdateService
                        .UpdateValue(settingsInfo.ToProfileInfo(), switcherSettingsType, value)
                        .Do(_ => { TriggerDataUpdate(); })
                        .UnwrapAsUnit(ex => _logger.Error(ex, "Failed to update '{SwitcherSettingsType}' with value {Value}.", switcherSettingsType, value))
                    : Observable.Return(Unit.Default)
            );
    }

    /// <summary>
    /// Derived classes call this after their own saves so the shown settings get fetched again.
    /// </summary>
    protected void TriggerDataUpdate()
    {
        _updateTriggerSubj.OnNext(Unit.Default);
    }

    /// <summary>
    /// Null status types are dropped, so this emits only once Args carries a profile type.
    /// Replay(1) lets late subscribers get the current type straight away.
    /// </summary>
    private IObservable<FwProfileType> GetStatusTypeStream()
    {
        return this.WhenValueChanged(vm => vm.StatusType)
            .SelectNotNull()
            .Replay(1)
            .RefCount();
    }

    /// <summary>
    /// SwitchMap drops the stream for the previous Args when Args changes. Null Args emits a single
    /// null, which turns SettingsLoaded off and blanks the text properties. A failed fetch is
    /// logged and becomes the default value rather than ending the stream.
    /// </summary>
    private IObservable<CallForwardingSettingsInfo> GetSettingsInfoStream()
    {
        return this.WhenValueChanged(vm => vm.Args)
            .SwitchMap(args =>
            {
                return args == null
                    ? Observable.Return<CallForwardingSettingsInfo>(null)
                    : _statusTypeStream.SwitchMap(statusType => _callForwardingSettingsService.GetInfoStream(args.ProfileGuid, args.Extension, statusType, _updateTriggerSubj)
                        .DistinctUntilChanged()
                        .UnwrapSuccessfulOrDefault(ex => _logger.Error(ex, "Failed to retrieve settings info."), null));
            })
            .Replay(1)
            .RefCount();
    }

    private void ObserveSettings(CompositeDisposable subscriptions)
    {
        // For this reference type the default is null, so this is true exactly when a snapshot is
        // present.
        _settingsInfoStream
            .Select(settingsInfo => settingsInfo != default(CallForwardingSettingsInfo))
            .DistinctUntilChanged()
            .ToPropertyEx(this, vm => vm.SettingsLoaded)
            .DisposeWith(subscriptions);

        _settingsInfoStream
            .Select(settingsInfo => settingsInfo?.MobileNumber ?? string.Empty)
            .ToPropertyEx(this, vm => vm.MobileNumber)
            .DisposeWith(subscriptions);

        _settingsInfoStream
            .Select(settingsInfo => settingsInfo?.CustomStatusMessage ?? string.Empty)
            .DistinctUntilChanged()
            .ToPropertyEx(this, item => item.CustomStatusMessage)
            .DisposeWith(subscriptions);

        _settingsInfoStream
            .Select(settingsInfo => settingsInfo?.CustomProfileName ?? string.Empty)
            .DistinctUntilChanged()
            .ToPropertyEx(this, item => item.CustomProfileName)
            .DisposeWith(subscriptions);

        // Pushes the stored value into the writable toggle. DistinctUntilChanged keeps repeated
        // snapshots from rewriting the same value.
        _settingsInfoStream
            .Select(settingsInfo => settingsInfo?.AcceptPushNotifications ?? default)
            .DistinctUntilChanged()
            .BindTo(this, item => item.AcceptPushNotifications)
            .DisposeWith(subscriptions);
    }

    public IObservable<Unit> CustomNameUpdatedStream { get; }

    private void ReflectSwitcherSettingsChanges(CompositeDisposable subscriptions)
    {
        // With notifyOnStart false, the starting value is not sent back to the phone system; only
        // later changes are saved. SwitchMap cancels a pending save when the toggle flips again.
        this.WhenValueChanged(vm => vm.AcceptPushNotifications, false)
            .SwitchMap(acceptPushNotifications => UpdateSwitcherSettings(CallForwardingSwitcherSettingsType.AcceptPushNotifications, acceptPushNotifications))
            .Subscribe()
            .DisposeWith(subscriptions);
    }

    private void ReflectStatusTypeSetting(CompositeDisposable subscriptions)
    {
        // Only custom profile types allow the profile name to be edited.
        _statusTypeStream
            .Select(statusType => statusType.IsCustom())
            .ToPropertyEx(this, vm => vm.IsCustomProfileNameAllowed)
            .DisposeWith(subscriptions);
    }

    private IObservable<Unit> ProcessCustomStatusMessageInteraction(string value, Interaction<string, InteractionResult<string>> interaction)
    {
        return ProcessCustomSettingsInteraction(CallForwardingCustomSettingsType.CustomStatusMessage, value, interaction);
    }

    private IObservable<Unit> ProcessCustomProfileNameInteraction(string value, Interaction<string, InteractionResult<string>> interaction)
    {
        return ProcessCustomSettingsInteraction(CallForwardingCustomSettingsType.CustomProfileName, value, interaction);
    }

    private IObservable<Unit> ProcessCustomSettingsInteraction(
        CallForwardingCustomSettingsType customSettingsType,
        string value,
        Interaction<string, InteractionResult<string>> interaction)
    {
        // The dialog handler runs on the main scheduler so it can touch UI. A cancelled dialog
        // emits one Unit and saves nothing.
        return interaction.HandleOn(value, _schedulerProvider.Main)
            .SwitchMap(interactionResult =>
            {
                if (interactionResult.IsConfirmed)
                {
                    return _settingsInfoStream
                        .Take(1)
                        .SwitchMap(settingsInfo => settingsInfo != null
                            ? _callForwardingSettingsUpdateService
                                .UpdateValue(settingsInfo.ToProfileInfo(), customSettingsType, interactionResult.Output ?? string.Empty)
                                .Do(_ => { TriggerDataUpdate(); })
                                .UnwrapAsUnit(ex => _logger.Error(ex, "Failed to update '{CustomSettingsType}' with value {Value}.", customSettingsType, value))
                            : Observable.Return(Unit.Default));
                }
                else
                {
                    return Observable.Return(Unit.Default);
                }
            });
    }

    private IObservable<Unit> ProcessDestinationInteraction(
        CallForwardingDestinationSettingsType destinationSettingsType,
        Interaction<CallForwardingDestinationSettingsArgs, InteractionResult<CallForwardingDestinationSettings>> interaction)
    {
        // Throws if the command runs before Args or MobileNumber is set. The SettingsLoaded guard
        // on the command normally prevents this.
        ArgumentNullException.ThrowIfNull(Args);
        ArgumentNullException.ThrowIfNull(MobileNumber);

        // Passes the current profile, extension, mobile number and status type, so the dialog
        // edits the destination of the shown profile.
        var args = new CallForwardingDestinationSettingsArgs(Args.ProfileGuid, Args.Extension, MobileNumber, destinationSettingsType, Args.FwProfileType);

        return interaction.HandleOn(args, _schedulerProvider.Main)
            .SwitchMap(interactionResult =>
            {
                if (interactionResult.IsConfirmed)
                {
                    return _settingsInfoStream
                        .Take(1)
                        .SwitchMap(settingsInfo => settingsInfo == null
                            ? Observable.Return(Unit.Default)
                            : _callForwardingDestinationSettingsUpdateService
                                .Update(settingsInfo.ToProfileInfo(), interactionResult.Output.ThrowIfNull())
                                .Do(_ => { TriggerDataUpdate(); })
                                .UnwrapAsUnit(ex => _logger.Error(ex, "Failed to update destination settings.")));
                }
                else
                {
                    return Observable.Return(Unit.Default);
                }
            });
    }
}
