using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Input;
using _talraNo.Telephony;
using ReactiveUI;
using _talraNo.Data.Contacts;
using _talraNo.Data.Dialer;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using Destructurama.Attributed;
using Serilog;

namespace _talraNo.Data.Panel.UI;

/// <summary>
/// Exposes every action on a live call as a command taking the ActiveCallAction to act on, plus the
/// number-selection interaction the view must handle.
/// </summary>
public class ActiveCallActionsVm : ReactiveObject, IActivatableViewModel
{
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ILocalConnectionService _localConnectionService;
    private readonly Interaction<ActiveCallAction, InteractionResult<SelectedNumber>> _selectNumberInteraction = new();

    public ActiveCallActionsVm(
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory,
        ILocalConnectionService localConnectionService,
        INavigationService navigationService,
        ICallManager callManager,
        IDialerModel dialerModel)
    {
        _schedulerProvider = schedulerProvider;
        _localConnectionService = localConnectionService;
        var log = loggerFactory.Get<ActiveCallActionsVm>();
        // Each command swallows its failure after logging it, so a failed call action completes
        // quietly and the command stays usable instead of faulting.
        Drop = ReactiveCommand.CreateFromObservable((ActiveCallAction action) =>
            _localConnectionService
                .Drop(action.ProfileGuid, action.Lc.Id, RejectAction.Terminate)
                .OnErrorComplete(e => log.Error(e, "Failed to drop")));

        // Navigation to the dialer runs only once pickup emits; a pickup that completes without a
        // value or fails leaves the view where it is.
        Pickup = ReactiveCommand.CreateFromObservable(
            (ActiveCallAction action) => callManager
                .PickUp(action.ProfileGuid, action.Lc)
                .Do(_ => navigationService.NavigateToDialer())
                .OnErrorComplete(e => log.Error(e, "Failed to pickup")));

        // BargeIn, Listen and Whisper share one call and differ only in BargeInMode.
        BargeIn = ReactiveCommand.CreateFromObservable(
            (ActiveCallAction action) => callManager
                .BargeIn(action.ProfileGuid, action.Lc, BargeInMode.BargeIn)
                .Do(_ => navigationService.NavigateToDialer())
                .OnErrorComplete(e => log.Error(e, "Failed to BargeIn")));

        Listen = ReactiveCommand.CreateFromObservable(
            (ActiveCallAction action) => callManager
                .BargeIn(action.ProfileGuid, action.Lc, BargeInMode.Listen)
                .Do(_ => navigationService.NavigateToDialer())
                .OnErrorComplete(e => log.Error(e, "Failed to listen")));

        Whisper = ReactiveCommand.CreateFromObservable(
            (ActiveCallAction action) => callManager
                .BargeIn(action.ProfileGuid, action.Lc, BargeInMode.Whisper)
                .Do(_ => navigationService.NavigateToDialer())
                .OnErrorComplete(e => log.Error(e, "Failed to whisper")));

        StartRec = ReactiveCommand.CreateFromObservable(
            (ActiveCallAction action) => _localConnectionService
                .ManageRecording(action.ProfileGuid, action.Lc, start: true)
                .OnErrorComplete(e => log.Error(e, "Failed to start recording")));

        StopRec = ReactiveCommand.CreateFromObservable(
            (ActiveCallAction action) => _localConnectionService
                .ManageRecording(action.ProfileGuid, action.Lc, start: false)
                .OnErrorComplete(e => log.Error(e, "Failed to stop recording")));

        MonitorQuality = ReactiveCommand.CreateFromObservable(
            (ActiveCallAction action) => _localConnectionService
                .MonitorQuality(action.ProfileGuid, action.Lc.Id)
                .OnErrorComplete(e => log.Error(e, "Failed to monitor quality")));

        // The view picks the target number first. A result without Output counts as cancelled and
        // completes as a no-op instead of diverting.
        Divert = ReactiveCommand.CreateFromObservable(
            (ActiveCallAction action) => _selectNumberInteraction.HandleOn(action, _schedulerProvider.Main)
                .SwitchMap(result => result.Output is { } output
                    ? _localConnectionService.Divert(action.ProfileGuid, action.Lc, output.Number, output.Vmail).SelectUnit()
                    : Observable.Return(Unit.Default))
                .OnErrorComplete(e => log.Error(e, "Failed to divert")));

        Transfer = ReactiveCommand.CreateFromObservable(
            (ActiveCallAction action) => _selectNumberInteraction.HandleOn(action, _schedulerProvider.Main)
                .SwitchMap(result => result.Output is { } output
                    ? _localConnectionService.Transfer(action.ProfileGuid, action.Lc, output.Number, output.Vmail).SelectUnit()
                    : Observable.Return(Unit.Default))
                .OnErrorComplete(e => log.Error(e, "Failed to transfer")));

        // Unlike Divert and Transfer, this hands only the number to the dialer model and ignores
        // Vmail and the connection in the action.
        AttendedTransfer = ReactiveCommand.CreateFromObservable(
            (ActiveCallAction action) => _selectNumberInteraction.HandleOn(action, _schedulerProvider.Main)
                .SwitchMap(result => result.Output is { } output
                    ? dialerModel.PerformAttendedTransfer(output.Number)
                    : Observable.Return(Unit.Default))
                .OnErrorComplete(e => log.Error(e, "Failed to perform an attended transfer")));

        Park = ReactiveCommand.CreateFromObservable(
            (ActiveCallAction action) => _localConnectionService.Park(action.ProfileGuid, action.Lc.Id)
                .OnErrorComplete(e => log.Error(e, "Failed to park")));

        Unpark = ReactiveCommand.CreateFromObservable(
            (ActiveCallAction action) => _localConnectionService.Unpark(action.ProfileGuid, action.Lc.Id)
                .OnErrorComplete(e => log.Error(e, "Failed to unpark")));
    }

    public ViewModelActivator Activator { get; } = new();

    public ICommand Drop { get; }
    public ICommand Pickup { get; }
    public ICommand BargeIn { get; }
    public ICommand Whisper { get; }
    public ICommand Listen { get; }
    public ICommand StartRec { get; }
    public ICommand StopRec { get; }
    public ICommand MonitorQuality { get; }
    public ICommand Park { get; }
    public ICommand Unpark { get; }
    public ICommand Divert { get; }
    public ICommand Transfer { get; }
    public ICommand AttendedTransfer { get; }

    public IInteraction<ActiveCallAction, InteractionResult<SelectedNumber>> SelectNumberInteraction
        => _selectNumberInteraction;

    /// <summary>
    /// Emits once, on the main scheduler, when the watched connection turns up null, so the view
    /// can close a number picker opened for a call that has since gone.
    /// </summary>
    public IObservable<Unit> InterruptNumberSelectionStream(string profileGuid, int lcId) =>
        _localConnectionService
            .GetLocalConnection(profileGuid, lcId)
            .Where(lc => lc == null!)
            .SelectUnit()
            .Take(1)
            .ObserveOn(_schedulerProvider.Main);
}
