/*
 * Backs the dialer page by turning the dialer model, in-call buttons model, settings and profile
 * streams into bindable properties and commands. Commands are built in the constructor, but every
 * subscription that feeds properties or the call list is made inside WhenActivated, so it exists
 * only while the page is active. InputNumber is synced both ways with the model's Number, which
 * lets typed digits, sanitized text and model-loaded numbers share one field. The call list is a
 * DynamicData pipeline keyed by call Id that wraps each model call in a BindingCallItem.
 * HandleIndicators adds the queue, phone device and ringer bindings under the same activation
 * lifetime.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Windows.Input;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Contacts;
using _talraNo.Data.Queues;
using _talraNo.Data.Settings;
using _talraNo.Data.Settings.UI;
using _talraNo.Data.Shell;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Telephony;
using _talraNo.UI;
using _talraNo.Telephony.Phones;
using _talraNo.Data.Extensions;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Data.Shared;
using DynamicData;

namespace _talraNo.Data.Dialer.UI;

/// <summary>
/// Extends BaseReactiveActivatableVm, whose activation scope owns every subscription made in the
/// WhenActivated block and in HandleIndicators.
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

    /// <summary>
    /// The view handles this interaction. It receives the selected call Id and answers with a
    /// confirmable result that may carry a DialerAction.
    /// </summary>
    private readonly Interaction<string, InteractionResult<DialerAction?>> _selectConferenceMethodInteraction;

    /// <summary>
    /// Filled by SortAndBind through its out parameter. It stays empty until activation subscribes
    /// to the pipeline that feeds it.
    /// </summary>
    private readonly ReadOnlyObservableCollection<BindingCallItem> _callListViewItems;

    /// <summary>
    /// Activated by this page on activation, so its lifetime follows the dialer page.
    /// </summary>
    public NumberSelectorVm NumberSelectorVm { get; }
    public PhoneControlVm PhoneControlVm { get; }

    public DialerPageVm(
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory,
        IAsserts asserts,
        IInCallButtonsModel inCallButtonsModel,
        IDialerModel dialerModel,
        INumberSanitizer numberSanitizer,
        ILocalizationService localizationService,
        NumberSelectorVm numberSelectorVm,
        PhoneControlVm phoneControlVm,
        IQueueSettingsService queueSettingsService,
        IQueuesService queuesService,
        IProfileRegistry profileRegistry,
        ISettingsService settingsService,
        ICallItemFactory callItemFactory,
        ICallInfoService callInfoService,
        _talraNo.Platform.IClipboard clipboard,
        INavigationService navigationService)
        : base(schedulerProvider, loggerFactory.Get<DialerPageVm>(), asserts)
    {
        _schedulerProvider = schedulerProvider;
        _inCallButtonsModel = inCallButtonsModel;
        _dialerModel = dialerModel;
        _numberSanitizer = numberSanitizer;
        _queueSettingsService = queueSettingsService;
        _profileRegistry = profileRegistry;
        _settingsService = settingsService;
        _errorMessageSubject = new Subject<string>();
        _disableButtonsSubject = new Subject<Unit>();
        _selectConferenceMethodInteraction = new Interaction<string, InteractionResult<DialerAction?>>();
        NumberSelectorVm = numberSelectorVm;
        PhoneControlVm = phoneControlVm;
        // Passed straight through from the model, so it emits whether or not the page is
        // activated.
        DialerErrorMessageStream = dialerModel.ErrorsStream;
        InputNumber = string.Empty;

        // The view passes the enum's numeric value, and it is cast to InCallAction here.
        // HandleDialerAction does the same with DialerAction.
        HandleIncallAction = ReactiveCommand.Create<int>(value => _inCallButtonsModel.PerformAction((InCallAction)value));
        CommitDialerAction = ReactiveCommand.Create(() => _dialerModel.CommitDialpadAction());
        SelectCall = ReactiveCommand.Create<string>(callId => _dialerModel.SelectCall(callId));
        HandleDialerAction = CreateHandleDialerActionCommand();
        AnswerCall = ReactiveCommand.Create<string>(_dialerModel.AnswerCall);

        // The can-execute stream is false for empty input, which keeps Substring from getting a
        // length of -1. For example, "123" becomes "12".
        BackspaceCommand = ReactiveCommand.Create(() => InputNumber = InputNumber.Substring(0, InputNumber.Length - 1),
            this.WhenAnyValue(vm => vm.InputNumber).Select(number => number.Length > 0).DistinctUntilChanged());

        // A DTMF tone is sent only for a single key in DTMF mode; the digit is appended in every mode.
        DigitCommand = ReactiveCommand.CreateFromObservable<string, Unit>(newDigit => _dialerModel.StateStream
            .Take(1)
            .Select(state =>
            {
                // Take(1) reads the current mode once, so each key press completes after one
                // state. In Dtmf mode, pressing "5" sends '5' and also appends it.
                if (state.Mode == DialerMode.Dtmf && newDigit.Length == 1)
                {
                    _dialerModel.SendDtmf(newDigit.First());
                }
                InputNumber += newDigit;
                return Unit.Default;
            }));

        // With no argument and empty input the model loads the last number instead of dialing.
        MakeCall = ReactiveCommand.Create<string>(number =>
        {
            if (number.IsNullOrEmpty() && InputNumber.IsEmpty())
            {
                _dialerModel.LoadNumber();
            }
            else if (number.IsNullOrEmpty())
            {
                // Uses the Name that the model state resolved for the typed number.
                _dialerModel.MakeCall(InputNumber, Name);
            }
            else
            {
                // An explicit number is dialed without a name and does not touch InputNumber.
                _dialerModel.MakeCall(number);
            }
        });

        // Only the first active profile Guid is used. With no active profile the Where drops it
        // and no navigation happens. The new contact is prefilled with the typed number.
        AddContact = ReactiveCommand.Create(() => _profileRegistry.GetActiveProfileGuidStream().Take(1)
            .Where(profileGuid => profileGuid is not null)
            .Subscribe(profileGuid => navigationService.NavigateToEditContactPage(Contact.CreateNewContact(profileGuid, InputNumber, null, null))));
        // Copies whatever is typed, including an empty string.
        CopyNumber = ReactiveCommand.CreateFromTask(() => clipboard.SetTextAsync(InputNumber));

        // A cancelled or empty choice leaves the dialer as it is.
        SelectConferenceMethod = ReactiveCommand.CreateFromObservable(() => _selectConferenceMethodInteraction
            .Handle(SelectedCallItemId)
            .SelectMany(result => result.IsConfirmed && result.Output is { } action
                ? _dialerModel.SetDialerAction(action)
                : Observable.Return(Unit.Default)));

        // Take(1) reads the current mute flag once and saves its negation.
        ToggleRingerMute = ReactiveCommand.CreateFromObservable(() => _settingsService
            .Get(SettingsRegistry.MuteRinger)
            .Take(1)
            .SwitchMap(muted => _settingsService.Save(SettingsRegistry.MuteRinger, !muted)));

        // A failed toggle is logged and swallowed, so the command stays usable after an error.
        ToggleQueueLoggedInStatus = ReactiveCommand.CreateFromObservable(() =>
            _profileRegistry.ProfileGuidOrComplete<Unit>(profileGuid => queuesService
                .ToggleLoginStatus(profileGuid)
                .OnErrorComplete<Unit>(ex => Logger.Error(ex, "Failed to toggle the queue login status"))));

        // Per active profile this switches to that profile's prepend setting, or false when no
        // profile is active. Publish().RefCount() shares one upstream subscription among all call
        // items and drops it when the last item's subscription goes.
        var prependStream = profileRegistry.GetActiveProfileStream()
            .Select(profile => profile != null
                ? callInfoService.CreateAppendPrependSettingStream(profile.Guid)
                : Observable.Return(false))
            .Switch()
            .Publish()
            .RefCount();

        // Keyed by call Id, so a known call is updated in place; the pipeline runs once activated.
        var itemsUpdatesStream = dialerModel.CallsItemsStream
            .EditDiff(item => item.Id)
            .TransformWithInlineUpdate(callItem => callItemFactory.Create(callItem, prependStream),
                (item, update) => item.UpdateValue(update))
            .DisposeMany()
            .SortAndBind(out _callListViewItems, BindingCallItemComparer.Instance);

        // Everything registered here is disposed on deactivation. Disposing the list pipeline also
        // lets DisposeMany dispose the BindingCallItems it created.
        this.WhenActivated(subscriptions =>
        {
            itemsUpdatesStream.Subscribe().DisposeWith(subscriptions);

            // The typed text goes to the model; the model's number comes back only when it differs.
            this.WhenAnyValue(vm => vm.InputNumber).DistinctUntilChanged().Subscribe(_dialerModel.SetInput)
                .DisposeWith(subscriptions);
            // Together with the subscription above, this forms a loop: typing calls SetInput, and
            // the state's Number flows back into InputNumber. When the model changes the number,
            // for example through LoadNumber, the view shows the model's value.
            _dialerModel.StateStream.Select(state => state.Number).DistinctUntilChanged()
                .Subscribe(number => InputNumber = number)
                .DisposeWith(subscriptions);

            // Each ToPropertyEx backs an ObservableAsProperty declared below, and each holds its
            // default value until the model first emits.
            _inCallButtonsModel.ButtonsStateStream.ToPropertyEx(this, vm => vm.IncallButtonsState).DisposeWith(subscriptions);
            _dialerModel.StateStream.Select(state => state.Mode).DistinctUntilChanged()
                .ToPropertyEx(this, vm => vm.DialerMode).DisposeWith(subscriptions);
            // The keypad is hidden only in InCall mode, and search is disabled only in Dtmf mode.
            _dialerModel.StateStream.Select(state => state.Mode is not DialerMode.InCall).DistinctUntilChanged()
                .ToPropertyEx(this, vm => vm.ShowKeypad).DisposeWith(subscriptions);
            _dialerModel.StateStream.Select(state => state.Mode != DialerMode.Dtmf).DistinctUntilChanged()
                .ToPropertyEx(this, vm => vm.SearchIsEnabled).DisposeWith(subscriptions);
            _dialerModel.StateStream.Select(state => state.Name).DistinctUntilChanged()
                .ToPropertyEx(this, vm => vm.Name).DisposeWith(subscriptions);

            // The resolved extension's status: its type for the badge, its message (or the other party) as text.
            var extStatus = _dialerModel.StateStream.Select(state => state.ExtStatus).DistinctUntilChanged()
                .Replay(1).RefCount();
            // A null ExtStatus gives a null StatusType and a null StatusText. Replay(1) lets this
            // second subscriber receive the current status too.
            extStatus.Select(status => status?.Type).ToPropertyEx(this, vm => vm.StatusType).DisposeWith(subscriptions);
            extStatus.Select(status => status?.Message switch
                {
                    IExtensionStatusMessage.StatusMessage message => message.Status,
                    IExtensionStatusMessage.OtherPartyStatusMessage otherParty => otherParty.Name,
                    _ => null
                })
                .ToPropertyEx(this, vm => vm.StatusText).DisposeWith(subscriptions);

            // With several calls flagged selected, the first one wins.
            _dialerModel.CallsItemsStream.Select(items => items.FirstOrDefault(item => item.IsSelected)?.Id)
                .ToPropertyEx(this, vm => vm.SelectedCallItemId).DisposeWith(subscriptions);

            // No profile, a typed number, or ready/registering, once all three streams have emitted.
            Observable.CombineLatest(
                    _profileRegistry.GetActiveProfileStream().Select(profile => profile != null).DistinctUntilChanged(),
                    _dialerModel.StateStream.Select(state => state.Number.IsNotEmpty()).DistinctUntilChanged(),
                    _dialerModel.CanMakeCallsStream,
                    (hasProfile, hasNumber, canMakeCalls) => !hasProfile
                        ? localizationService.GetString("t_NoActiveProfile/Text")
                        : hasNumber ? string.Empty
                        : localizationService.GetString(canMakeCalls ? "t_ReadyForCalls/Text" : "t_Registering/Text"))
                .ToPropertyEx(this, vm => vm.TelephonyStatusText).DisposeWith(subscriptions);

            // Tying the child's activation to this scope deactivates it together with the page.
            NumberSelectorVm.Activator.Activate().DisposeWith(subscriptions);
            HandleIndicators(subscriptions);
        });
    }

    /// <summary>
    /// The sanitized text replaces InputNumber, and the activation subscription then forwards it to
    /// the model through SetInput.
    /// </summary>
    public void ValidateAndSetText(string text)
    {
        InputNumber = _numberSanitizer.SanitizeNumber(text);
    }

    /// <summary>
    /// Dials through the model directly, bypassing InputNumber. The third argument is passed as
    /// null.
    /// </summary>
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
    /// Empty input is ignored. With no calls, Enter dials directly, and a missing name becomes
    /// empty.
    /// </summary>
    public void ProcessEnterClick(string number, string? name = null)
    {
        if (number.IsEmpty())
        {
            return;
        }

        if (DialerMode is DialerMode.NoCalls)
        {
            RequestMakeCall(number, name ?? string.Empty);
            return;
        }

        // In other modes the number is placed into the input first, so that while the page is
        // active SetInput delivers it to the model before the commit runs.
        InputNumber = number;
        CommitDialerAction.CheckAndExecute(null);
    }

    /// <summary>
    /// The command completes when the model's SetDialerAction observable completes, so its
    /// execution state follows that work.
    /// </summary>
    private ReactiveCommand<int, Unit> CreateHandleDialerActionCommand()
    {
        return ReactiveCommand.CreateFromObservable<int, Unit>(dialerAction => _dialerModel.SetDialerAction((DialerAction)dialerAction));
    }

    /// <summary>
    /// Called from WhenActivated, so each binding here is disposed with the page's activation
    /// scope.
    /// </summary>
    private void HandleIndicators(CompositeDisposable subscriptions)
    {
        // A failed settings read or a missing profile yields QueueStatusSettings.Disabled.
        // Replay(1).RefCount() shares one upstream between the two bindings below and hands the
        // second one the latest value.
        IObservable<QueueStatusSettings> queueStatus = _profileRegistry.GetActiveProfileGuidStream()
            .SwitchMap(profileGuid => profileGuid is not null
                ? _queueSettingsService.GetSettingsStream(profileGuid)
                    .UnwrapSuccessfulOrDefault(QueueStatusSettings.Disabled)
                : Observable.Return(QueueStatusSettings.Disabled))
            .ObserveOn(SchedulerProvider.Main)
            .Replay(1)
            .RefCount();

        // IsAllowed becomes a read-only property, while IsLoggedIn is written into a settable one.
        queueStatus
            .Select(settings => settings.IsAllowed)
            .ToPropertySollavex(this, vm => vm.IsQueueStatusAllowed)
            .DisposeWith(subscriptions);

        queueStatus
            .Select(settings => settings.IsLoggedIn)
            .BindToSollavex(this, vm => vm.IsQueueStatusLoggedIn)
            .DisposeWith(subscriptions);

        // When no device is selected, the indicator shows an empty name with the Softphone type.
        PhoneControlVm.WhenValueChanged(vm => vm.Selector.SelectedItem)
            .Select(item => item is not null
                ? new PhoneDeviceInfo(item.Name, item.Device.Type)
                : new PhoneDeviceInfo(string.Empty, PhoneDeviceType.Softphone))
            .BindTo(this, vm => vm.PhoneDevice)
            .DisposeWith(subscriptions);

        // Mirrors the stored setting. ToggleRingerMute saves the negated value, and the saved
        // change comes back through this binding.
        _settingsService.Get(SettingsRegistry.MuteRinger)
            .DistinctUntilChanged()
            .BindTo(this, vm => vm.IsRingerMuted)
            .DisposeWith(subscriptions);
    }

    /// <summary>
    /// Exposed as IInteraction so the view can register a handler but cannot raise it.
    /// </summary>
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

    /// <summary>
    /// Starts empty and is written by the user, by ValidateAndSetText, by ProcessEnterClick and by
    /// the model's Number.
    /// </summary>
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

    /// <summary>
    /// Sorted by BindingCallItemComparer and updated in place as calls change.
    /// </summary>
    public ReadOnlyObservableCollection<BindingCallItem> CallListViewItems => _callListViewItems;

    /// <summary>
    /// Empty while a number is typed. Otherwise it shows no-profile, ready or registering text, and
    /// stays unset until the profile, number and can-call streams have each emitted.
    /// </summary>
    [ObservableAsProperty] public string? TelephonyStatusText { get; }

    public IObservable<string> ErrorMessageStream => _errorMessageSubject;

    [Reactive]
    public bool IsRingerMuted { get; set; }

    public ICommand ToggleRingerMute { get; }

    [ObservableAsProperty]
    public bool IsQueueStatusAllowed { get; }

    /// <summary>
    /// Settable, but kept in step with the queue settings stream while the page is active.
    /// </summary>
    [Reactive]
    public bool IsQueueStatusLoggedIn { get; set; }

    public ICommand ToggleQueueLoggedInStatus { get; }

    [Reactive]
    public PhoneDeviceInfo? PhoneDevice { get; set; }
}
