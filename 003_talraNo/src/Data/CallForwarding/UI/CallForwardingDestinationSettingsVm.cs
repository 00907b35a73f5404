using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Controls.ExtensionSelectors;
using _talraNo.Data.CallForwarding.Enums;
using _talraNo.Data.CallForwarding.Extensions;
using _talraNo.Data.CallForwarding.Models;
using _talraNo.Data.CallForwarding.UI.Helpers;
using _talraNo.Data.CallForwarding.UI.Models;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.Extensions.Repositories;
using _talraNo.Data.Extensions.Enums;
using _talraNo.Data.Extensions.Extensions;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;

namespace _talraNo.Data.CallForwarding.UI;

public sealed class CallForwardingDestinationSettingsVm : ReactiveObject, IActivatableViewModel
{
    private readonly ILogger _logger;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ILocalizationService _localizationService;
    private readonly INameFormatService _nameFormatService;
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly IContactResolver _contactResolver;
    private readonly ISystemExtensionRepository _systemExtensionRepository;
    private readonly ICallForwardingDestinationSettingsService _callForwardingDestinationSettingsService;
    private readonly IObservable<CallForwardingCurrentExtensionInfo> _currentExtensionInfoStream;
    private readonly IObservable<CallForwardingDestinationSettingsInfo> _destinationSettingsInfo;
    private readonly IObservable<CallForwardingCombinedTypeInfo> _combinedTypeInfoStream;
    private readonly IObservable<string> _selectedNumberStream;
    private readonly IObservable<CallForwardingDestinationSettingsItem> _selectedDestinationStream;
    private readonly IObservable<SystemExtensionSetType> _systemExtensionSetTypeStream;

    [ObservableAsProperty] public string? CurrentExtension { get; }
    [ObservableAsProperty] public string? CurrentMobileNumber { get; }
    [ObservableAsProperty] public CallForwardingDestinationSettingsType? Type { get; }
    [Reactive] public CallForwardingDestinationSettingsArgs? Args { get; set; }
    [ObservableAsProperty] public FwProfileType? StatusType { get; set; }
    [Reactive] public CallForwardingDestinationSettingsItem? SelectedDestinationItem { get; set; }
    [ObservableAsProperty] public IImmutableList<CallForwardingDestinationSettingsItem>? DestinationItemSource { get; }
    [ObservableAsProperty] public bool ShowMyMobileSettings { get; }
    [ObservableAsProperty] public bool ShowExtensionSettings { get; }
    [ObservableAsProperty] public bool ShowExternalNumberSettings { get; }
    [ObservableAsProperty] public bool ShowSystemExtensionSettings { get; }
    [ObservableAsProperty] public bool IsCallDeflectionAllowed { get; }
    [ObservableAsProperty] public bool IsSystemExtensionVoiceMailAllowed { get; }
    [Reactive] public string SelectedNumber { get; set; }
    [Reactive] public bool IsVoiceMailSelected { get; set; }
    [Reactive] public bool IsReboundSelected { get; set; }
    [Reactive] public bool IsCallDeflectionSelected { get; set; }
    [Reactive] public bool IsValid { get; set; }
    [Reactive] public string? ValidationMessage { get; set; }

    public RegularExtensionSelectorVm RegularExtensionSelector { get; }
    public SystemExtensionSelectorVm SystemExtensionSelector { get; }
    public ViewModelActivator Activator { get; }

    public CallForwardingDestinationSettingsVm(
        ILoggerFactory loggerFactory,
        ISchedulerProvider schedulerProvider,
        ILocalizationService localizationService,
        INameFormatService nameFormatService,
        IMyPhoneManager myPhoneManager,
        IContactResolver contactResolver,
        ISystemExtensionRepository systemExtensionRepository,
        ICallForwardingDestinationSettingsService callForwardingDestinationSettingsService,
        RegularExtensionSelectorVm regularExtensionSelector,
        SystemExtensionSelectorVm systemExtensionSelector
    )
    {
        SelectedNumber = string.Empty;

        Activator = new ViewModelActivator();
        _logger = loggerFactory.Get<CallForwardingDestinationSettingsVm>();
        _schedulerProvider = schedulerProvider;
        _nameFormatService = nameFormatService;
        _localizationService = localizationService;
        _myPhoneManager = myPhoneManager;
        _contactResolver = contactResolver;
        _systemExtensionRepository = systemExtensionRepository;
        _callForwardingDestinationSettingsService = callForwardingDestinationSettingsService;

        RegularExtensionSelector = regularExtensionSelector;
        SystemExtensionSelector = systemExtensionSelector;

        _currentExtensionInfoStream = GetCurrentExtensionInfoStream();
        _combinedTypeInfoStream = GetCombinedTypeInfoStream();
        _destinationSettingsInfo = GetDestinationSettingsInfo();
        _selectedNumberStream = GetSelectedNumberStream();
        _selectedDestinationStream = GetSelectedDestinationStream();
        _systemExtensionSetTypeStream = GetSystemExtensionSetTypeStream();

        this.WhenActivated(subscriptions =>
        {
            this.WhenValueChanged(vm => vm.Args)
                .Select(args => args?.FwProfileType)
                .ToPropertyEx(this, vm => vm.StatusType)
                .DisposeWith(subscriptions);

            this.WhenValueChanged(vm => vm.Args)
                .Select(args => args?.SettingType)
                .ToPropertyEx(this, vm => vm.Type)
                .DisposeWith(subscriptions);

            ObserveCurrentExtensionInfo(subscriptions);
            ObserveSettings(subscriptions);
            ReflectCombinedTypeInfoChanges(subscriptions);
            ReflectDestinationItemSourceChanges(subscriptions);
            ReflectSelectedDestinationChanges(subscriptions);
            ReflectSwitcherChanges(subscriptions);
            RunValidation(subscriptions);

            RegularExtensionSelector.Activator.Activate()
                .DisposeWith(subscriptions);
            SystemExtensionSelector.Activator.Activate()
                .DisposeWith(subscriptions);
        });
    }

    /// <summary>
    /// Picking from the selector sets the number directly. IsValid is recomputed only from the
    /// required fields; the number check is left to the validation pipeline.
    /// </summary>
    public void ProcessExtensionSelection(ContactNumberItem item)
    {
        SelectedNumber = item.Number;
        IsValid = HasRequiredData();
    }

    private bool HasRequiredData()
    {
        return SelectedDestinationItem.HasValue &&
               Type.HasValue &&
               StatusType.HasValue;
    }

    /// <summary>
    /// This stream is Replay().RefCount(), so late subscribers such as the validation pipeline get
    /// the latest value without another subscription upstream.
    /// </summary>
    private IObservable<CallForwardingCurrentExtensionInfo?> GetCurrentExtensionInfoStream()
    {
        return this
            .WhenValueChanged(vm => vm.Args)
            .Select(args => args is null
                ? null
                : new CallForwardingCurrentExtensionInfo(args.ProfileGuid, args.Extension, args.Mobile)
            )
            .Replay()
            .RefCount();
    }

    /// <summary>
    /// Null Args are skipped here, so consumers keep the last known types instead of getting nulls.
    /// </summary>
    private IObservable<CallForwardingCombinedTypeInfo> GetCombinedTypeInfoStream()
    {
        return this
            .WhenValueChanged(vm => vm.Args)
            .WhereNotNull()
            .Select(args => new CallForwardingCombinedTypeInfo(args.FwProfileType, args.SettingType))
            .DistinctUntilChanged()
            .Replay()
            .RefCount();
    }

    /// <summary>
    /// The server is queried once for each status and setting-type pair, and only the first result
    /// is kept (Take(1)). A failed query is logged and turns into the default value, so the stream
    /// keeps going. When Args is null the stream emits null, which clears the selection that
    /// depends on it.
    /// </summary>
    private IObservable<CallForwardingDestinationSettingsInfo?> GetDestinationSettingsInfo()
    {
        return this
            .WhenValueChanged(vm => vm.Args)
            .SwitchMap(args => args is null
                ? Observable.Return<CallForwardingDestinationSettingsInfo?>(null)
                : _combinedTypeInfoStream.SwitchMap(combinedTypeInfo => _callForwardingDestinationSettingsService
                    .GetInfoStream(args.ProfileGuid, args.Extension, combinedTypeInfo.StatusType,
                        combinedTypeInfo.DestinationSettingsType)
                    .UnwrapSuccessfulOrDefault(ex =>
                    {
                        _logger.Error(ex, "Failed to retrieve destination settings info.");
                    }, null)
                    .Take(1)
                )
            )
            .Replay()
            .RefCount();
    }

    /// <summary>
    /// Trimming before DistinctUntilChanged means a change made only of whitespace never starts a
    /// new validation.
    /// </summary>
    private IObservable<string> GetSelectedNumberStream()
    {
        return this
            .WhenValueChanged(vm => vm.SelectedNumber)
            .WhereNotNull()
            .Select(number => number.Trim())
            .DistinctUntilChanged()
            .Replay()
            .RefCount();
    }

    private IObservable<CallForwardingDestinationSettingsItem> GetSelectedDestinationStream()
    {
        return this
            .WhenValueChanged(vm => vm.SelectedDestinationItem)
            .SelectNotNull()
            .DistinctUntilChanged()
            .Replay()
            .RefCount();
    }

    /// <summary>
    /// With no Args this falls back to the default set type. Otherwise it follows the connected
    /// session for that profile.
    /// </summary>
    private IObservable<SystemExtensionSetType> GetSystemExtensionSetTypeStream()
    {
        return this
            .WhenValueChanged(vm => vm.Args)
            .SwitchMap(args => args is not null
                ? _myPhoneManager.ConnectedSessionOrErrorStream(args.ProfileGuid)
                    .Select(currentSession => currentSession.GetSystemExtensionSetType())
                : Observable.Return(SystemExtensionSetType.Default)
            )
            .DistinctUntilChanged()
            .Replay()
            .RefCount();
    }

    private void ObserveCurrentExtensionInfo(CompositeDisposable subscriptions)
    {
        _currentExtensionInfoStream
            .Select(currentExtensionInfo => currentExtensionInfo?.MobileNumber)
            .ToPropertyEx(this, vm => vm.CurrentMobileNumber)
            .DisposeWith(subscriptions);

        _currentExtensionInfoStream
            .Select(myInfo => myInfo?.Extension)
            .ToPropertyEx(this, vm => vm.CurrentExtension)
            .DisposeWith(subscriptions);
    }

    private void ObserveSettings(CompositeDisposable subscriptions)
    {
        // Pairs the chosen destination with the loaded settings. The fields below take their saved
        // values only when the two match. Switching to a different destination resets the fields
        // to empty or false rather than carrying over values saved for another type.
        var selectedDestinationInfo = _selectedDestinationStream
            .CombineLatest(_destinationSettingsInfo,
                (selectedDestination, settingsInfo) =>
                    new CallForwardingSelectedDestinationInfo(selectedDestination.Type, settingsInfo))
            .Replay()
            .RefCount();

        selectedDestinationInfo
            .Select(selectedDestinationInfo => GetSettingsValueOrDefault(selectedDestinationInfo,
                settingsInfo => settingsInfo.Number,
                string.Empty))
            .BindTo(this, item => item.SelectedNumber)
            .DisposeWith(subscriptions);

        selectedDestinationInfo
            .Select(selectedDestinationInfo =>
                GetSettingsValueOrDefault(selectedDestinationInfo, settingsInfo => (bool?)settingsInfo.IsVoiceMailEnabled, false))
            .BindTo(this, item => item.IsVoiceMailSelected)
            .DisposeWith(subscriptions);

        selectedDestinationInfo
            .Select(selectedDestinationInfo => GetSettingsValueOrDefault(selectedDestinationInfo,
                settingsInfo => (bool?)settingsInfo.IsReboundEnabled, false))
            .BindTo(this, item => item.IsReboundSelected)
            .DisposeWith(subscriptions);

        selectedDestinationInfo
            .Select(selectedDestinationInfo => GetSettingsValueOrDefault(selectedDestinationInfo,
                settingsInfo => (bool?)settingsInfo.IsCallDeflectionEnabled, false))
            .BindTo(this, item => item.IsCallDeflectionSelected)
            .DisposeWith(subscriptions);

        // Offers voicemail on a system extension only while the typed number resolves to a ring
        // group or queue. Other destination types report false at once. The 300 ms throttle stops
        // a lookup on every keystroke. StartWith(false) keeps the flag off until a lookup answers.
        selectedDestinationInfo
            .SwitchMap(selectedDestinationInfo => selectedDestinationInfo.Type switch
            {
                CallForwardingDestinationType.Extension or CallForwardingDestinationType.SystemExtension
                    when selectedDestinationInfo.SettingsInfo is not null =>
                    this.WhenValueChanged(vm => vm.SelectedNumber)
                        .WhereNotNull()
                        .Throttle(TimeSpan.FromMilliseconds(300), _schedulerProvider.Main)
                        .SwitchMap(selectedNumber =>
                            FindContact(selectedDestinationInfo.SettingsInfo.ProfileGuid, selectedNumber,
                                selectedDestinationInfo.Type)
                        )
                        .UnwrapSuccessfulOrDefault(ex =>
                        {
                            _logger.Error(ex, "Failed to resolve contact for voicemail enabling.");
                        }, contact => CanReachSystemExtensionVoiceMail(contact), false)
                        .StartWith(false),
                _ => Observable.Return(false)
            })
            .DistinctUntilChanged()
            .ToPropertyEx(this, vm => vm.IsSystemExtensionVoiceMailAllowed)
            .DisposeWith(subscriptions);
    }

    private void ReflectCombinedTypeInfoChanges(CompositeDisposable subscriptions)
    {
        // The "My mobile" option is offered only when there is a non-empty mobile number.
        var hasMobileStream = this
            .WhenValueChanged(vm => vm.CurrentMobileNumber)
            .Select(mobile => !string.IsNullOrEmpty(mobile))
            .DistinctUntilChanged();

        _combinedTypeInfoStream.CombineLatest(hasMobileStream, CreateDestinationItemSource)
            .ToPropertyEx(this, vm => vm.DestinationItemSource)
            .DisposeWith(subscriptions);

        _combinedTypeInfoStream.Select(combinedTypeInfo => combinedTypeInfo.IsUsingCallDeflectionAllowed())
            .ToPropertyEx(this, vm => vm.IsCallDeflectionAllowed)
            .DisposeWith(subscriptions);
    }

    private void ReflectDestinationItemSourceChanges(CompositeDisposable subscriptions)
    {
        var ddstEnabledSourceStream = this
            .WhenValueChanged(vm => vm.DestinationItemSource)
            .WhereNotNull();
        // Preselects the list entry that matches the destination type already saved on the server.
        // If that type is not on the list, SingleOrDefault gives default. It would throw if the
        // list ever held two entries of the same type.
        ddstEnabledSourceStream
            .SwitchMap(destinationItemSource => _destinationSettingsInfo
                .Select(settingsInfo => settingsInfo is not null
                    ? destinationItemSource.SingleOrDefault(destination =>
                        destination.Type == settingsInfo.DestinationType)
                    : default
                )
            )
            .BindTo(this, vm => vm.SelectedDestinationItem)
            .DisposeWith(subscriptions);
    }

    private void ReflectSelectedDestinationChanges(CompositeDisposable subscriptions)
    {
        _selectedDestinationStream
            .Select(selectedDestination =>
                selectedDestination.Type == CallForwardingDestinationType.MyMobile)
            .ToPropertyEx(this, vm => vm.ShowMyMobileSettings)
            .DisposeWith(subscriptions);

        _selectedDestinationStream
            .Select(selectedDestination =>
                selectedDestination.Type == CallForwardingDestinationType.Extension)
            .ToPropertyEx(this, vm => vm.ShowExtensionSettings)
            .DisposeWith(subscriptions);

        _selectedDestinationStream
            .Select(selectedDestination =>
                selectedDestination.Type == CallForwardingDestinationType.ExternalNumber)
            .ToPropertyEx(this, vm => vm.ShowExternalNumberSettings)
            .DisposeWith(subscriptions);

        _selectedDestinationStream
            .Select(selectedDestination => selectedDestination.Type ==
                                           CallForwardingDestinationType.SystemExtension)
            .ToPropertyEx(this, vm => vm.ShowSystemExtensionSettings)
            .DisposeWith(subscriptions);

        // Each time system extension is chosen, the repository cache is cleared, so lookups load
        // fresh entries rather than cached ones.
        _selectedDestinationStream
            .Where(selectedDestination =>
                selectedDestination.Type == CallForwardingDestinationType.SystemExtension)
            .Subscribe(_ => { _systemExtensionRepository.ResetCache(); })
            .DisposeWith(subscriptions);
    }

    /// <summary>
    /// These two bindings keep rebound and call deflection mutually exclusive. Turning one on
    /// clears the other. Turning one off leaves the other as it was. For example, with deflection
    /// on, setting rebound to true writes false to deflection, and that write echoes back as
    /// rebound = !false &amp;&amp; true, which stays true.
    /// </summary>
    private void ReflectSwitcherChanges(CompositeDisposable subscriptions)
    {
        this.WhenValueChanged(vm => vm.IsReboundSelected)
            .Select(isReboundSelected => !isReboundSelected && IsCallDeflectionSelected)
            .BindTo(this, vm => vm.IsCallDeflectionSelected)
            .DisposeWith(subscriptions);

        this.WhenValueChanged(vm => vm.IsCallDeflectionSelected)
            .Select(isCallDeflectionSelected => !isCallDeflectionSelected && IsReboundSelected)
            .BindTo(this, vm => vm.IsReboundSelected)
            .DisposeWith(subscriptions);
    }

    /// <summary>
    /// The first binding clears IsValid on every distinct trimmed number. This stops Save from
    /// staying enabled while a throttled check for the new number is still pending. The combined
    /// binding below then sets the real result.
    /// </summary>
    private void RunValidation(CompositeDisposable subscriptions)
    {
        _selectedNumberStream
            .Select(_ => false)
            .BindTo(this, vm => vm.IsValid)
            .DisposeWith(subscriptions);

        var hasRequiredDataStream = this
            .WhenAnyValue(vm => vm.SelectedDestinationItem, vm => vm.Type, vm => vm.StatusType,
                (destination, type, status) =>
                    destination.HasValue &&
                    type.HasValue &&
                    status.HasValue)
            .DistinctUntilChanged();

        // A null current extension forces the result to false. Destination types that need no
        // number pass at once. Number types go through IsNumberValid. SwitchMap drops checks that
        // belong to an older number or destination.
        var targetNumberValidStream = _currentExtensionInfoStream
            .CombineLatest(_selectedDestinationStream,
                (currentExtensionInfo, selectedDestination) => (CurrentExtensionInfo: currentExtensionInfo,
                    selectedDestination.Type))
            .SwitchMap(combinedInfo =>
            {
                return combinedInfo.CurrentExtensionInfo is not null
                    ? GetTimedSelectedNumberStream(combinedInfo.Type)
                        .SwitchMap(selectedNumber => combinedInfo.Type.IsNotNumber()
                            ? Observable.Return(true)
                            : IsNumberValid(combinedInfo.CurrentExtensionInfo, selectedNumber, combinedInfo.Type)
                        )
                    : Observable.Return(false);
            });

        hasRequiredDataStream.CombineLatest(targetNumberValidStream,
                (hasRequiredData, dataValid) => hasRequiredData && dataValid)
            .BindTo(this, vm => vm.IsValid)
            .DisposeWith(subscriptions);
    }

    /// <summary>
    /// Only extension-type destinations are throttled, because their check calls the server. The
    /// trailing false passed to Throttle is part of the scheduler provider's own overload.
    /// </summary>
    private IObservable<string> GetTimedSelectedNumberStream(CallForwardingDestinationType destinationType)
    {
        return destinationType.IsAnyExtension()
            ? _selectedNumberStream.Throttle(TimeSpan.FromMilliseconds(300), _schedulerProvider.Main, false)
            : _selectedNumberStream;
    }

    /// <summary>
    /// Falls back to defaultValue when no settings have loaded, or when the saved settings belong
    /// to a destination other than the selected one.
    /// </summary>
    private static T GetSettingsValueOrDefault<T>(CallForwardingSelectedDestinationInfo selectedDestinationInfo,
        Func<CallForwardingDestinationSettingsInfo, T> getSettingsValue,
        T defaultValue)
    {
        return selectedDestinationInfo.SettingsInfo is not null &&
               !selectedDestinationInfo.IsNotMatchedWithSelectedDestination()
            ? getSettingsValue(selectedDestinationInfo.SettingsInfo)
            : defaultValue;
    }

    /// <summary>
    /// A null contact, or one without extension info, never allows voicemail.
    /// </summary>
    private static bool CanReachSystemExtensionVoiceMail(Contact? contact)
    {
        return contact is not null &&
               contact.ExtensionInfo is not null &&
               contact.ExtensionInfo.NumberType is NumberType.RingGroup or NumberType.Queue;
    }

    /// <summary>
    /// Builds the list in display order. "Same as all calls" goes first when the status allows it.
    /// "My mobile" appears only when a mobile number is known. Voicemail, extension, external
    /// number, system extension and busy are always offered.
    /// </summary>
    private ImmutableList<CallForwardingDestinationSettingsItem> CreateDestinationItemSource(
        CallForwardingCombinedTypeInfo combinedTypeInfo, bool hasMobile)
    {
        var items = new List<CallForwardingDestinationSettingsItem>();
        if (hasMobile)
        {
            items.Add(new CallForwardingDestinationSettingsItem(_localizationService.GetString("t_MyMobile/Text"),
                CallForwardingDestinationType.MyMobile)
            );
        }

        items.AddRange(
        [
            new CallForwardingDestinationSettingsItem(
                _localizationService.GetString("t_MyVoiceMail/Text"),
                CallForwardingDestinationType.MyVoicemail),
            new CallForwardingDestinationSettingsItem(_localizationService.GetString("t_Extension/Text"),
                CallForwardingDestinationType.Extension),
            new CallForwardingDestinationSettingsItem(_localizationService.GetString("t_ExternalNum/Text"),
                CallForwardingDestinationType.ExternalNumber),
            new CallForwardingDestinationSettingsItem(_localizationService.GetString("t_SystemExtension/Text"),
                CallForwardingDestinationType.SystemExtension),
            new CallForwardingDestinationSettingsItem(_localizationService.GetString("t_SendBusy/Text"),
                CallForwardingDestinationType.SendBusy)
        ]);

        if (combinedTypeInfo.IsSameAsAllCallsDestinationAllowed())
        {
            items.Insert(0,
                new CallForwardingDestinationSettingsItem(_localizationService.GetString("t_SameAsAllCalls/Text"),
                    CallForwardingDestinationType.SameAsAllCalls)
            );
        }

        return ImmutableList.Create(items.ToArray());
    }

    private IObservable<bool> IsNumberValid(CallForwardingCurrentExtensionInfo currentExtensionInfo,
        string selectedNumber, CallForwardingDestinationType selectedDestinationType)
    {
        // Only number-bearing destinations reach here. Callers filter out the others with
        // IsNotNumber, so the throw covers a broken precondition. My mobile validates the stored
        // mobile number, not the typed text.
        return selectedDestinationType switch
        {
            CallForwardingDestinationType.MyMobile => HandleValidation(() =>
                CallForwardingValidationHelper.ValidateMyMobile(currentExtensionInfo.MobileNumber,
                    _localizationService)
            ),
            CallForwardingDestinationType.ExternalNumber => HandleValidation(() =>
                CallForwardingValidationHelper.ValidateExternalNumber(selectedNumber, _localizationService)
            ),
            CallForwardingDestinationType.Extension or CallForwardingDestinationType.SystemExtension => HandleValidation(
                () => CallForwardingValidationHelper.ValidateExtension(selectedNumber),
                () => IsVerifiedExtension(currentExtensionInfo.ProfileGuid, selectedNumber,
                    selectedDestinationType)
            ),
            _ => throw new InvalidOperationException("Only number types can be validated.")
        };
    }

    /// <summary>
    /// Clears the previous message before each check, so a stale error never stays on screen. If
    /// the synchronous check fails, its message is shown and the result is false. If it passes, the
    /// optional async step decides the result; with no async step the result is true.
    /// </summary>
    private IObservable<bool> HandleValidation(Func<ValidationResult> validate,
        Func<IObservable<bool>>? onSuccess = null)
    {
        ValidationMessage = null;

        var validationResult = validate();
        if (validationResult.IsFailure)
        {
            ValidationMessage = validationResult.ValidationMessage;
            return Observable.Return(false);
        }

        return onSuccess?.Invoke() ?? Observable.Return(true);
    }

    private IObservable<bool> IsVerifiedExtension(string profileGuid, string selectedNumber,
        CallForwardingDestinationType selectedDestinationType)
    {
        if (selectedNumber.IsNullOrEmpty())
        {
            return Observable.Return(false);
        }

        return FindContact(profileGuid, selectedNumber, selectedDestinationType)
            .UnwrapSuccessfulOrDefault(ex => { _logger.Error(ex, "Failed to resolve contact for extension verification."); }, foundContact =>
            {
                if (IsContactNullOrInvalid(foundContact))
                {
                    return false;
                }

                return true;
            }, false);
    }

    /// <summary>
    /// An empty number resolves to a successful null contact, so no lookup is sent. Any destination
    /// other than a regular extension is looked up as a system extension.
    /// </summary>
    private IObservable<OperationResult<Contact?>> FindContact(string profileGuid, string selectedNumber,
        CallForwardingDestinationType selectedDestinationType)
    {
        return selectedNumber.IsEmpty()
            ? Observable.Return(OperationResult<Contact?>.Success(null))
            : selectedDestinationType is CallForwardingDestinationType.Extension
                ? FindRegularExtensionContact(profileGuid, selectedNumber)
                : FindSystemExtensionContact(profileGuid, selectedNumber);
    }

    /// <summary>
    /// Counts a resolved number only when it is a plain extension. Ring groups, queues and
    /// unresolved numbers all come back as null.
    /// </summary>
    private IObservable<OperationResult<Contact?>> FindRegularExtensionContact(string profileGuid,
        string selectedNumber)
    {
        return _contactResolver.ResolveNumber(profileGuid, selectedNumber)
            .Select(foundContact => IsRegularExtension(foundContact) ? foundContact : null)
            .ToOperationResultWithValue();
    }

    /// <summary>
    /// The lookup runs again whenever the system extension set type or the name order changes,
    /// because both shape the contact that comes back.
    /// </summary>
    private IObservable<OperationResult<Contact?>> FindSystemExtensionContact(string profileGuid,
        string selectedNumber)
    {
        return _systemExtensionSetTypeStream
            .CombineLatest(_nameFormatService.IsFamilyNameFirstStream,
                (setType, isFamilyNameFirst) => (setType, isFamilyNameFirst))
            .SwitchMap(combinedInfo => _systemExtensionRepository.FindContact(profileGuid, selectedNumber,
                    combinedInfo.setType, combinedInfo.isFamilyNameFirst)
                .ToOperationResultWithValue()
            );
    }

    private static bool IsRegularExtension(Contact? contact)
    {
        return !IsContactNullOrInvalid(contact) && contact.ExtensionInfo.NumberType is NumberType.Extension;
    }

    private static bool IsContactNullOrInvalid(Contact? contact)
    {
        return contact is null || contact.ExtensionInfo is null;
    }
}
