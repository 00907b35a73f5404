using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Windows.Input;
using _BRIVOLIA.Client.Util.Reflection;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Callback;
using _talraNo.UI.HotKeys;
using _talraNo.Data.Contacts;
using _talraNo.Data.Dialer.Actions;
using _talraNo.Data.Presence;
using _talraNo.Data.Presence.UI;
using _talraNo.Data.Queues;
using _talraNo.Data.Settings;
using _talraNo.Data.Settings.UI;
using _talraNo.Data.Shell;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Telephony;
using _talraNo.UI;
using _talraNo.Telephony.Phones;
using _talraNo.Data.Cdr.UI;
using _talraNo.Data.Extensions;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;

namespace _talraNo.Data.Dialer.UI;

/// <summary>
/// Dialer page state: typed number, call lists, conference and transfer dialing, and status
/// indicators. Derived properties are filled from model and settings streams.
/// </summary>
public class DialerPageVm : BaseReactiveActivatableVm
{
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly IInCallButtonsModel _inCallButtonsModel;
    private readonly IDialerModel _dialerModel;
    private readonly INumberSanitizer _numberSanitizer;
    private readonly IQueueSettingsService _queueSettingsService;
    private readonly IProfileRegistry _profileRegistry;
    private readonly ISettingsService _settingsService;
    private readonly Subject<string> _errorMessageSubject;
    private readonly Subject<Unit> _disableButtonsSubject;

    private readonly Interaction<string, InteractionResult<DialerAction?>> _selectConferenceMethodInteraction;

    private readonly ReadOnlyObservableCollection<BindingCallItem> _callListViewItems;

    public NumberSelectorVm NumberSelectorVm { get; }
    public PhoneControlVm PhoneControlVm { get; }

    /// <summary>
    /// The typed text is replaced by its sanitized form, not stored as typed.
    /// </summary>
    public void ValidateAndSetText(string text)
    {
        InputNumber = _numberSanitizer.SanitizeNumber(text);
    }

    public void RequestMakeCall(string number, string name)
    {
        Logger.Debug("RequestMakeCall \"{Number}\", \"{Name}\"", number, name);

        _dialerModel.MakeCall(number, name, null);
    }

    public void RequestVMailCall(string number, string name)
    {
        Logger.Debug("RequestVMailCall \"{Number}\", \"{Name}\"", number, name);

        _dialerModel.MakeVoicemailCall(number, name);
    }

    /// <summary>
    /// An empty number does nothing. Normal mode dials directly; other modes commit the pending
    /// dialer action instead.
    /// </summary>
    public void ProcessEnterClick(string number, string? name = null)
    {
        if (number.IsEmpty())
        {
            return;
        }

        if (DialerMode == DialerMode.Normal)
        {
            // A missing name is passed on as an empty string.
            RequestMakeCall(number, name ?? string.Empty);
            return;
        }

        // The commit command gets a null parameter, so the number reaches it only through
        // InputNumber; keep this assignment first.
        InputNumber = number;
        CommitDialerAction.CheckAndExecute(null);
    }

    private ReactiveCommand<int, Unit> CreateHandleDialerActionCommand()
    {
        // The command parameter is an int cast to DialerAction without a range check, so any int
        // reaches the model.
        return ReactiveCommand.CreateFromObservable<int, Unit>(dialerAction => _dialerModel.SetDialerAction((DialerAction)dialerAction));
    }

    private void HandleIndicators(CompositeDisposable subscriptions)
    {
        // One queue-settings stream per active profile. SwitchMap drops the old profile's stream
        // on a switch. A null profile or a failed read yields Disabled, so the indicators never
        // error out.
        IObservable<QueueStatusSettings> queueStatus = _profileRegistry.GetActiveProfileGuidStream()
            .SwitchMap(profileGuid => profileGuid is not null
                ? _queueSettingsService.GetSettingsStream(profileGuid)
                    .UnwrapSuccessfulOrDefault(
                        onError: ex => Logger.Error(ex, "Failed to retrieve queue status settings"),
                        fallback: QueueStatusSettings.Disabled)
                : Observable.Return(QueueStatusSettings.Disabled))
            .ObserveOn(SchedulerProvider.Main)
            .Replay(1)
            .RefCount();

        queueStatus
            .Select(settings => settings.IsAllowed)
            .ToPropertySollavex(this, vm => vm.IsQueueStatusAllowed)
            .DisposeWith(subscriptions);

        // One-way bind into a settable property: a local change holds only until the stream emits
        // again.
        queueStatus
            .Select(settings => settings.IsLoggedIn)
            .BindToSollavex(this, vm => vm.IsQueueStatusLoggedIn)
            .DisposeWith(subscriptions);

        // With nothing selected, the indicator shows an empty name and the Softphone type.
        PhoneControlVm.WhenValueChanged(vm => vm.Selector.SelectedItem)
            .Select(item => item is not null
                ? new PhoneDeviceInfo(item.Name, item.Device.Type)
                : new PhoneDeviceInfo(string.Empty, PhoneDeviceType.Softphone))
            .BindTo(this, vm => vm.PhoneDevice)
            .DisposeWith(subscriptions);

        // DistinctUntilChanged skips repeated values, so the property is set only on a real
        // change.
        _settingsService.Get(SettingsRegistry.MuteRinger)
            .DistinctUntilChanged()
            .BindTo(this, vm => vm.IsRingerMuted)
            .DisposeWith(subscriptions);
    }

    public IInteraction<string, InteractionResult<DialerAction?>> SelectConferenceMethodInteraction =>
        _selectConferenceMethodInteraction;
    public IObservable<string> DialerErrorMessageStream { get; }

    [ObservableAsProperty] public InCallButtonsState IncallButtonsState { get; }

    [ObservableAsProperty] public DialerMode DialerMode { get; }

    [ObservableAsProperty] public bool ShowKeypad { get; }

    [ObservableAsProperty] public string? SelectedCallItemId { get; }

    [ObservableAsProperty] public string? Name { get; }

    [ObservableAsProperty] public string? StatusText { get; }

    [ObservableAsProperty] public ExtensionStatusType? StatusType { get; }

    [ObservableAsProperty] public bool SearchIsEnabled { get; }

    [Reactive] public string InputNumber { get; set; }

    public ICommand BackspaceCommand { get; private set; }
    public ICommand DigitCommand { get; private set; }
    public ICommand AddContact { get; private set; }
    public ICommand MakeCall { get; private set; }
    public ICommand SelectCall { get; private set; }
    public ICommand AnswerCall { get; private set; }
    public ICommand HandleIncallAction { get; private set; }
    public ICommand HandleDialerAction { get; private set; }
    public ICommand CommitDialerAction { get; private set; }
    public ICommand CopyNumber { get; private set; }

    public ICommand SelectConferenceMethod { get; }

    public ReadOnlyObservableCollection<BindingCallItem> CallListViewItems => _callListViewItems;

    [ObservableAsProperty] public string? TelephonyStatusText { get; }

    public IObservable<string> ErrorMessageStream => _errorMessageSubject;

    [Reactive]
    public bool IsRingerMuted { get; set; }

    public ICommand ToggleRingerMute { get; }

    [ObservableAsProperty]
    public bool IsQueueStatusAllowed { get; }

    [Reactive]
    public bool IsQueueStatusLoggedIn { get; set; }

    public ICommand ToggleQueueLoggedInStatus { get; }

    [Reactive]
    public PhoneDeviceInfo? PhoneDevice { get; set; }
}
