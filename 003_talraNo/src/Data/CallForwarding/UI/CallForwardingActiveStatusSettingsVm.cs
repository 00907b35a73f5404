using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using _talraNo.Data.CallForwarding.Enums;
using _talraNo.Data.CallForwarding.Extensions;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.CallForwarding.UI;

/// <summary>
/// Settings model for forwarding while the user is available. Values are read from the shared
/// settings stream and every change is saved right away.
/// </summary>
public sealed class CallForwardingActiveStatusSettingsVm : CallForwardingStatusSettingsVm
{
    [ObservableAsProperty] public int NoAnswerTimeout { get; }

    [ObservableAsProperty] public string? NoAnswerInternalDestination { get; }

    [ObservableAsProperty] public string? NoAnswerExternalDestination { get; }

    [ObservableAsProperty] public string? BusyOrUnregisteredInternalDestination { get; }

    [ObservableAsProperty] public string? BusyOrUnregisteredExternalDestination { get; }

    [Reactive] public bool EnableMobileRinging { get; set; }

    [Reactive] public bool AcceptMultipleCalls { get; set; }

    public ICommand ShowNoAnswerTimeoutDialog { get; }

    public IInteraction<int, InteractionResult<int>> NoAnswerTimeoutInteraction => _noAnswerTimeoutInteraction;

    private readonly Interaction<int, InteractionResult<int>> _noAnswerTimeoutInteraction = new();

    /// <summary>
    /// These are the fallbacks shown when the settings snapshot is null.
    /// </summary>
    private readonly string _noAnswerInternalDestination = string.Empty;
    private readonly string _noAnswerExternalDestination = string.Empty;
    private readonly string _busyOrUnregisteredInternalDestination = string.Empty;
    private readonly string _busyOrUnregisteredExternalDestination = string.Empty;

    public CallForwardingActiveStatusSettingsVm(ILoggerFactory loggerFactory, ISchedulerProvider schedulerProvider,
        ICallForwardingSettingsService callForwardingSettingsService, ICallForwardingSettingsUpdateService callForwardingSettingsUpdateService,
        ICallForwardingDestinationSettingsUpdateService callForwardingDestinationSettingsUpdateService, ILocalizationService localizationService) : base(
        loggerFactory.Get<CallForwardingActiveStatusSettingsVm>(), schedulerProvider, callForwardingSettingsService,
        callForwardingSettingsUpdateService,
        callForwardingDestinationSettingsUpdateService, localizationService)
    {
        // The lambda reads NoAnswerTimeout each time the command runs, so the dialog always opens
        // with the value currently shown.
        ShowNoAnswerTimeoutDialog = ReactiveCommand.CreateFromObservable(() => ProcessNoAnswerTimeoutInteraction(NoAnswerTimeout, _noAnswerTimeoutInteraction));

        this.WhenActivated(subscriptions =>
        {
            ObserveStatusSettings(subscriptions);
            // This runs after ObserveStatusSettings, so the switches already hold the stream
            // values when their change tracking begins.
            ReflectSwitcherSettingsChanges(subscriptions);
        });
    }

    private IObservable<Unit> ProcessNoAnswerTimeoutInteraction(int value, Interaction<int, InteractionResult<int>> interaction)
    {
        // SwitchMap means a newer dialog result cancels a save that is still in flight. A declined
        // dialog just completes with a Unit and saves nothing.
        return interaction.HandleOn(value, _schedulerProvider.Main).SwitchMap(interactionResult =>
            interactionResult.IsConfirmed
                ? _settingsInfoStream.Take(1).SwitchMap(settingsInfo =>
                    settingsInfo?
                        .ToProfileInfo()
                        .Let(_ => _callForwardingSettingsUpdateService.UpdateValue(_, CallForwardingIntervalSettingsType.NoAnswerTimeout, interactionResult.Output))
                        .Do(_ => TriggerDataUpdate(), ex => _logger.Error(ex, "Failed to update 'No Answer Timeout' with value {Value}.", value))
                        .UnwrapAsUnit(ex => _logger.Error(ex, "Failed to update 'No Answer Timeout' with value {Value}.", value)) ?? Observable.Return(Unit.Default))
                : Observable.Return(Unit.Default));
    }

    private void ObserveStatusSettings(CompositeDisposable subscriptions)
    {
        // A null settings snapshot shows as a timeout of 0. DistinctUntilChanged raises a property
        // change only when the value actually differs.
        _settingsInfoStream.Select(_ => _?.ActiveStatusInfo.NoAnswerTimeout ?? 0).DistinctUntilChanged().ToPropertyEx(this, item => item.NoAnswerTimeout)
            .DisposeWith(subscriptions);

        _settingsInfoStream.Select(_ => _?.ActiveStatusInfo.NoAnswerInternalDestination ?? _noAnswerInternalDestination).DistinctUntilChanged()
            .ToPropertyEx(this, item => item.NoAnswerInternalDestination).DisposeWith(subscriptions);

        _settingsInfoStream.Select(_ => _?.ActiveStatusInfo.NoAnswerExternalDestination ?? _noAnswerExternalDestination).DistinctUntilChanged()
            .ToPropertyEx(this, item => item.NoAnswerExternalDestination).DisposeWith(subscriptions);

        _settingsInfoStream.Select(_ => _?.ActiveStatusInfo.BusyOrUnregisteredInternalDestination ?? _busyOrUnregisteredInternalDestination).DistinctUntilChanged()
            .ToPropertyEx(this, item => item.BusyOrUnregisteredInternalDestination).DisposeWith(subscriptions);

        _settingsInfoStream.Select(_ => _?.ActiveStatusInfo.BusyOrUnregisteredExternalDestination ?? _busyOrUnregisteredExternalDestination).DistinctUntilChanged()
            .ToPropertyEx(this, item => item.BusyOrUnregisteredExternalDestination).DisposeWith(subscriptions);

        // The mobile ringing and multiple calls switches are two-way, so they use BindTo on
        // settable properties rather than read-only ToPropertyEx. A null snapshot turns them off.
        _settingsInfoStream.Select(_ => _?.ActiveStatusInfo.EnableMobileRinging ?? false).DistinctUntilChanged().BindTo(this, item => item.EnableMobileRinging)
            .DisposeWith(subscriptions);

        _settingsInfoStream.Select(_ => _?.ActiveStatusInfo.AcceptMultipleCalls ?? false).DistinctUntilChanged().BindTo(this, item => item.AcceptMultipleCalls)
            .DisposeWith(subscriptions);
    }

    private void ReflectSwitcherSettingsChanges(CompositeDisposable subscriptions)
    {
        // WhenValueChanged emits the current value as soon as it subscribes. Values pushed in by
        // the BindTo calls above also pass through here, so each one leads to an
        // UpdateSwitcherSettings call. SwitchMap keeps only the latest toggle's update running.
        this.WhenValueChanged(vm => vm.EnableMobileRinging).SwitchMap(enableMobileRinging =>
            UpdateSwitcherSettings(CallForwardingSwitcherSettingsType.EnableMobileRinging, enableMobileRinging)).Subscribe().DisposeWith(subscriptions);

        this.WhenValueChanged(vm => vm.AcceptMultipleCalls).SwitchMap(acceptMultipleCalls =>
            UpdateSwitcherSettings(CallForwardingSwitcherSettingsType.AcceptMultipleCalls, acceptMultipleCalls)).Subscribe().DisposeWith(subscriptions);
    }
}
