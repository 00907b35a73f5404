/*
 * Drives a dialer screen by keeping the typed number, forwarding user commands to the dialer
 * model, the in-call buttons model, the queue service and the settings service, and mirroring the
 * dialer model's state stream onto read-only properties. The constructor only builds commands and
 * streams. The WhenActivated block subscribes them and ties each subscription to the activation
 * disposables, so the derived properties and the call list update only while the view is active.
 * InputNumber is synced both ways: local edits go to the model through SetInput, and the model's
 * number is written back into InputNumber.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.Profiles;
using _talraNo.Data.Queues;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Settings;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using _talraNo.Telephony.Phones;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;

namespace _talraNo.Data.Dialer.UI;

public class DialerPageVm : ReactiveObject, IActivatableViewModel
{
    private readonly ILogger _log;
    private readonly IInCallButtonsModel _inCallButtonsModel;
    private readonly IDialerModel _dialerModel;
    private readonly INumberSanitizer _numberSanitizer;
    private readonly IQueuesService _queuesService;
    private readonly IProfileRegistry _profileRegistry;
    private readonly ISettingsService _settingsService;
    private readonly IConstantProvider _constantProvider;
    /// <summary>
    /// Filled by SortAndBind in the constructor, but it only receives items while
    /// itemsUpdatesStream is subscribed, which happens inside WhenActivated.
    /// </summary>
    private readonly ReadOnlyObservableCollection<BindingCallItem> _callListViewItems;

    public NumberSelectorVm NumberSelectorVm { get; }

    public MainWindowVm MainWindowVm { get; }

    public DialerPageVm(
        ILoggerFactory loggerFactory,
        IInCallButtonsModel inCallButtonsModel,
        IDialerModel dialerModel,
        INumberSanitizer numberSanitizer,
        ISchedulerProvider schedulerProvider,
        ILocalizationService localizationService,
        NumberSelectorVm numberSelectorVm,
        MainWindowVm mainWindowVm,
        IQueuesService queuesService,
        IProfileRegistry profileRegistry,
        ISettingsService settingsService,
        IConstantProvider constantProvider,
        IUserPictureService userPictureService)
    {
        _log = loggerFactory.Get<DialerPageVm>();
        _inCallButtonsModel = inCallButtonsModel;
        _dialerModel = dialerModel;
        _numberSanitizer = numberSanitizer;
        _queuesService = queuesService;
        _profileRegistry = profileRegistry;
        _settingsService = settingsService;
        _constantProvider = constantProvider;
        NumberSelectorVm = numberSelectorVm;
        MainWindowVm = mainWindowVm;

        // The view passes a plain int, which is cast to InCallAction here; HandleDialerAction
        // below does the same with DialerAction.
        HandleIncallAction = ReactiveCommand.Create<int>(value =>
            _inCallButtonsModel.PerformAction((InCallAction)value));

        CommitDialerAction = ReactiveCommand.Create(() =>
            _dialerModel.CommitDialpadAction());

        SelectCall = ReactiveCommand.Create<string>(x => _dialerModel.SelectCall(x));

        HandleDialerAction = ReactiveCommand.Create<int>(action =>
            _dialerModel.SetDialerAction((DialerAction)action));

        // Must be set before canBackspace is built, because WhenAnyValue emits the current value
        // at once and a null here would make number.Length throw.
        InputNumber = string.Empty;
        // Replay(1) with RefCount shares one subscription and hands the latest enabled state to
        // the command. For example, "" gives false and "5" gives true, and going on to "56" emits
        // nothing because DistinctUntilChanged drops the repeated true.
        var canBackspace = this
            .WhenAnyValue(x => x.InputNumber)
            .Select(number => number.Length > 0)
            .DistinctUntilChanged()
            .Replay(count: 1)
            .RefCount();
        // Drops the last character, so "123" becomes "12"; canBackspace disables the command on an
        // empty string, so Substring never gets a length of -1.
        BackspaceCommand = ReactiveCommand.Create(() =>
            InputNumber = InputNumber.Substring(0, InputNumber.Length - 1), canBackspace);

        // Reads a single state snapshot through Take(1). In Dtmf mode a one-character input is
        // also sent as a DTMF tone, while longer strings are only appended. In every mode the
        // input is appended to InputNumber.
        DigitCommand = ReactiveCommand.CreateFromObservable<string, Unit>(newDigit => _dialerModel
            .StateStream
            .Take(1)
            .Select(state =>
            {
                if (state.Mode == DialerMode.Dtmf && newDigit.Length == 1)
                {
                    _dialerModel.SendDtmf(newDigit.First());
                }

                InputNumber += newDigit;
                return Unit.Default;
            }));

        // Chooses between three cases. No argument and no typed number reloads a number from the
        // model. No argument with a typed number calls InputNumber with the current Name. An
        // explicit argument calls that number.
        MakeCall = ReactiveCommand.Create<string>(number =>
        {
            if (number.IsNullOrEmpty() && InputNumber.IsEmpty())
            {
                _dialerModel.LoadNumber();
            }
            else if (number.IsNullOrEmpty())
            {
                _dialerModel.MakeCall(InputNumber!, Name!);
            }
            else
            {
                _dialerModel.MakeCall(number);
            }
        });

        AnswerCall = ReactiveCommand.Create<string>(_dialerModel.AnswerCall);

        // A failure in the toggle is logged in the OnErrorComplete callback and becomes
        // completion, so the command itself does not fail.
        ToggleQueueStatus = ReactiveCommand.CreateFromObservable(() =>
            _profileRegistry.ProfileGuidOrComplete<Unit>(profileGuid => _queuesService
                .ToggleLoginStatus(profileGuid)
                .OnErrorComplete<Unit>(ex => _log.Error(ex, "Failed to toggle the queue login status"))));

        // Take(1) reads the mute flag once and saves its negation, so the value written by Save
        // cannot feed back into a second toggle.
        ToggleRingerMute = ReactiveCommand.CreateFromObservable(() => _settingsService
            .Get(SettingsRegistry.MuteRinger)
            .Take(1)
            .SwitchMap(muted => _settingsService.Save(SettingsRegistry.MuteRinger, !muted)));

        // Calls are keyed by Id, so an existing BindingCallItem is updated in place instead of
        // being replaced. DisposeMany disposes items once they are removed, and the survivors are
        // kept sorted by BindingCallItemComparer.
        var itemsUpdatesStream = dialerModel
                .CallsItemsStream
                .ToChangeSetStream(_ => _.Id)
                .TransformWithInlineUpdate(
                    callItem => new BindingCallItem(callItem, userPictureService, schedulerProvider),
                    (item, update) => item.UpdateValue(update))
                .DisposeMany()
                .SortAndBind(out _callListViewItems, BindingCallItemComparer.Instance);

        // Built in the constructor and subscribed on each activation. It is tied to the
        // activation disposables, so it is disposed on deactivation and recreated on reactivation.
        var textChangedSubscription = this.WhenAnyValue(x => x.InputNumber)
            .DistinctUntilChanged();

        this.WhenActivated(subscriptions =>
        {
            // Sends each distinct InputNumber to the model. Together with the reverse subscription
            // on state.Number below, DistinctUntilChanged on both sides stops an equal value from
            // bouncing back and forth.
            textChangedSubscription.Subscribe(_dialerModel.SetInput).DisposeWith(subscriptions);
            var _ = itemsUpdatesStream.Subscribe().DisposeWith(subscriptions);

            var __ = _dialerModel
                .StateStream
                .Select(state => state.ExtStatus)
                .DistinctUntilChanged()
                .ToPropertyEx(this, vm => vm.ExtensionStatus, false)
                .DisposeWith(subscriptions);

            var ___ = _inCallButtonsModel
                .ButtonsStateStream
                .ToPropertyEx(this, vm => vm.IncallButtonsState, false)
                .DisposeWith(subscriptions);

            // The keypad shows only in these five modes; in Dtmf mode, for example, ShowKeypad
            // becomes false.
            var ____ = _dialerModel
                .StateStream
                .Select(state => state.Mode is DialerMode.InitialPage or DialerMode.IncomingCall or DialerMode.OutgoingCall or DialerMode.PreConference or DialerMode.Conference)
                .DistinctUntilChanged()
                .ToPropertyEx(this, vm => vm.ShowKeypad, false)
                .DisposeWith(subscriptions);

            // Uses the Id of the first selected call, or null when no call is selected.
            var _____ = _dialerModel
                .CallsItemsStream
                .Select(stream => stream.Where(x => x.IsSelected))
                .Select(selected => selected.FirstOrDefault()?.Id)
                .ToPropertyEx(this, vm => vm.SelectedCallItemId, false)
                .DisposeWith(subscriptions);

            var ______ = _dialerModel
                .StateStream
                .Select(state => state.Mode)
                .DistinctUntilChanged()
                .ToPropertyEx(this, vm => vm.DialerMode, false)
                .DisposeWith(subscriptions);

            var _______ = _dialerModel
                .StateStream
                .Select(state => state.Number)
                .DistinctUntilChanged()
                .Subscribe(number => InputNumber = number)
                .DisposeWith(subscriptions);

            var ________ = _dialerModel
                .StateStream
                .Select(state => state.Name)
                .DistinctUntilChanged()
                .ToPropertyEx(this, vm => vm.Name, false)
                .DisposeWith(subscriptions);

            // Search is turned off only while the dialer is in Dtmf mode.
            var _________ = _dialerModel
                .StateStream
                .Select(state => state.Mode != DialerMode.Dtmf)
                .DistinctUntilChanged()
                .ToPropertyEx(this, vm => vm.SearchIsEnabled, false)
                .DisposeWith(subscriptions);

            var hasProfile = _profileRegistry
                .GetActiveProfileStream()
                .Select(p => p != null)
                .DistinctUntilChanged();

            var hasNumber = _dialerModel
                .StateStream
                .Select(state => state.Number.IsNotEmpty())
                .DistinctUntilChanged();

            var canMakeCalls = _dialerModel.CanMakeCallsStream;

            // CombineLatest emits nothing until all three streams have produced a value. With no
            // profile the text is the no-profile message. With a profile and a number it is empty.
            // With a profile and no number it is the ready text when calls are possible, and the
            // registering text otherwise.
            var _____________ = Observable
                .CombineLatest(hasProfile, hasNumber, canMakeCalls,
                    (hasProfile, hasNumber, canMakeCalls) =>
                        hasProfile
                            ? (hasNumber ? string.Empty :
                                (canMakeCalls ? localizationService.GetString("t_ReadyForCalls/Text") : localizationService.GetString("t_Registering/Text")))
                                : localizationService.GetString("t_NoActiveProfile/Text"))
                .ToPropertyEx(this, vm => vm.TelephonyStatusText, false)
                .DisposeWith(subscriptions);

            // The number selector is activated together with this view model and is deactivated
            // when these subscriptions are disposed.
            NumberSelectorVm.Activator.Activate()
                .DisposeWith(subscriptions);

            // The indicator bindings are added to the same disposables, so they share this
            // activation's lifetime.
            HandleIndicators(subscriptions);
        });

        // Assigned outside activation, so it exposes the model's error stream directly with no
        // activation gating.
        ShowErrorStream = dialerModel.ErrorsStream;
    }

    /// <summary>
    /// Stores only the sanitized form of the text, so raw pasted input never reaches InputNumber
    /// or, through SetInput, the model.
    /// </summary>
    public void ValidateAndSetText(string text)
    {
        InputNumber = _numberSanitizer.SanitizeNumber(text);
    }

    public void RequestMakeCall(string number, string name)
    {
        _log.Debug("RequestMakeCall \"{Number}\", \"{Name}\"", number, name);
        _dialerModel.MakeCall(number, name);
    }

    public void RequestVMailCall(string number, string name)
    {
        _log.Debug("RequestVMailCall \"{Number}\", \"{Name}\"", number, name);
        _dialerModel.MakeVoicemailCall(number, name);
    }

    /// <summary>
    /// An empty number is ignored. On the initial page a call is placed at once, with a null name
    /// sent as empty. In any other mode the number is put into InputNumber and the pending dialer
    /// action is committed.
    /// </summary>
    public void ProcessEnterClick(string number, string? name = null)
    {
        if (number.IsEmpty())
        {
            return;
        }

        if (DialerMode == DialerMode.InitialPage)
        {
            RequestMakeCall(number, name ?? string.Empty);
        }
        else
        {
            InputNumber = number;
            CommitDialerAction.Execute(null);
        }
    }

    private void HandleIndicators(CompositeDisposable subscriptions)
    {
        _dialerModel
            .PhoneDeviceItems
            .Select(devs =>
            {
                // With no selected device, this falls back to the app name shown as a softphone.
                var selected = devs.FirstOrDefault(dev => dev.IsSelected);
                return selected == null
                    ? new PhoneDeviceInfo(_constantProvider.AppName, PhoneDeviceType.Softphone)
                    : new PhoneDeviceInfo(selected.Device.Name, selected.Device.Type);
            })
            .BindTo(this, vm => vm.PhoneDevice)
            .DisposeWith(subscriptions);

        // Take(1) reads the active profile once per activation, so the queue status follows that
        // profile until the next activation. With no profile, QueueStatus is set to null.
        _profileRegistry
            .GetActiveProfileStreamGuid()
            .Take(1)
            .SwitchMap(profileGuid => profileGuid == null
                ? Observable.Return<QueueLoginStatus?>(null)
                : _queuesService.IsLoggedInStream(profileGuid))
            .BindTo(this, vm => vm.QueueStatus)
            .DisposeWith(subscriptions);

        _settingsService
            .Get(SettingsRegistry.MuteRinger)
            .DistinctUntilChanged()
            .BindTo(this, vm => vm.IsRingerMuted)
            .DisposeWith(subscriptions);
    }

    public IObservable<string> ShowErrorStream { get; }

    public ViewModelActivator Activator { get; } = new();

    [ObservableAsProperty]
    public InCallButtonsState IncallButtonsState { get; } = InCallButtonsState.Disabled;

    [ObservableAsProperty]
    public DialerMode DialerMode { get; }

    /// <summary>
    /// Starts as true, so the keypad is visible before the first state arrives.
    /// </summary>
    [ObservableAsProperty]
    public bool ShowKeypad { get; } = true;

    [ObservableAsProperty]
    public string? SelectedCallItemId { get; }

    [ObservableAsProperty]
    public string? Name { get; } = string.Empty;

    [ObservableAsProperty]
    public ExtensionStatus ExtensionStatus { get; }

    [ObservableAsProperty]
    public bool SearchIsEnabled { get; }

    public ReadOnlyObservableCollection<BindingCallItem> CallListViewItems => _callListViewItems;

    /// <summary>
    /// Written by the view, by digit and backspace commands, by ValidateAndSetText and by the
    /// model's state.Number subscription.
    /// </summary>
    [Reactive]
    public string InputNumber { get; set; }

    public ICommand BackspaceCommand { get; private set; }

    public ICommand DigitCommand { get; private set; }

    public ICommand MakeCall { get; private set; }

    public ICommand SelectCall { get; private set; }

    public ICommand AnswerCall { get; private set; }

    public ICommand HandleIncallAction { get; private set; }

    public ICommand HandleDialerAction { get; private set; }

    public ICommand CommitDialerAction { get; private set; }

    [ObservableAsProperty]
    public string TelephonyStatusText { get; }

    [Reactive]
    public bool IsRingerMuted { get; set; }

    public ICommand ToggleRingerMute { get; }

    [Reactive]
    public QueueLoginStatus? QueueStatus { get; set; }

    public ICommand ToggleQueueStatus { get; }

    [Reactive]
    public PhoneDeviceInfo PhoneDevice { get; set; }
}
