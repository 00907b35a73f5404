/*
 * Wraps a CallItem snapshot in a ReactiveUI view model. Its plain properties are copied from the
 * snapshot in the constructor and again in UpdateValue. The derived properties are computed by
 * subscriptions created once in the constructor: the elapsed-time text, the add-contact flag, the
 * CRM flags, the name-section flag and the signal-level visibility. Those subscriptions and the
 * instance counter sit in one CompositeDisposable that Dispose releases. The comparer orders items
 * for display, with selected items ahead and the rest by creation time.
 */
using System.Linq.Expressions;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Controls;
using _talraNo.Data.Monitoring;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using _talraNo.Telephony;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Dialer;

public sealed class BindingCallItem : ReactiveObject, IBindingModelPropertySetter<CallItem, string>, IDisposable
{
    /// <summary>
    /// Owns the instance counter and every subscription made in the constructor, so one Dispose
    /// call ends them all.
    /// </summary>
    private readonly CompositeDisposable _subscriptions = [];
    private readonly InstanceCounter<BindingCallItem> _counter = new();
    private readonly IUserPictureService _userPictureService;
    /// <summary>
    /// Holds the call item's latest ShowSignalLevel flag. As a BehaviorSubject it replays the
    /// current value to the later CombineLatest subscription, so ShowSignalLevel has a value at
    /// once.
    /// </summary>
    private readonly BehaviorSubject<bool> _showSignalLevel = new(false);
    private readonly bool _initialShowBarGraphSetting;
    private readonly bool _deviceCallsOnTopSetting;
    private readonly bool _showStatusSetting;
    private readonly bool _showFacilitiesSetting;
    private readonly bool _enableCallScreeningSetting;
    private readonly bool _showDurationSetting;
    private readonly string _siSettings = string.Empty;

    public string Key { get; }
    [Reactive] public string? Number { get; set; }
    [Reactive] public string? Name { get; set; }
    [Reactive] public string? LcName { get; set; }
    [Reactive] public UserPictureState UserPicture { get; set; }
    [Reactive] public Uri? PictureUrl { get; set; }
    [Reactive] public bool IsPhoneBookContact { get; set; }
    [Reactive] public bool IsCrmContact { get; set; }
    [Reactive] public string? Screening { get; set; }
    [Reactive] public Uri? CrmUrl { get; set; }
    [ObservableAsProperty] public bool ShowNameSection { get; }
    [ObservableAsProperty] public bool ShowAddContact { get; }
    [ObservableAsProperty] public bool Prepend { get; }
    [Reactive] public bool IsConferenceCall { get; set; }
    [ObservableAsProperty] public bool ShowCrmLabel { get; }
    [ObservableAsProperty] public bool ShowCrmButton { get; }
    [Reactive] public bool ContactResolved { get; set; }
    [Reactive] public bool HasContact { get; set; }
    [Reactive] public bool IsExternalLineCall { get; set; }
    [Reactive] public string Status { get; set; }
    [Reactive] public bool CanAnswer { get; set; }
    [Reactive] public bool IsSelected { get; set; }
    public DateTime CreateTime { get; }
    [Reactive] public DateTime? ActivationTime { get; set; }
    [Reactive] public SignalLevel? SignalLevel { get; set; }
    [ObservableAsProperty] public bool ShowSignalLevel { get; }
    [ObservableAsProperty] public string? Timer { get; }
    [Reactive] public string? ResolvedName { get; set; }
    [Reactive] public string? Facilities { get; set; }
    [ObservableAsProperty] public bool ShowMonitoringIcon { get; }

    public BindingCallItem(CallItem callItem, IObservable<bool> prependStream, IUserPictureService userPictureService,
        ISchedulerProvider provider, ICallMonitoringRepository callMonitoringRepository)
    {
        _userPictureService = userPictureService;
        // Putting the counter in _subscriptions ties its disposal to the item's Dispose.
        _counter.DisposeWith(_subscriptions);

        // Key and Id both take the call id. UpdateValue never reassigns them, nor CreateTime or
        // PictureUrl.
        Id = Key = callItem.Id;
        CreateTime = callItem.CreateTime;
        Number = callItem.Number;
        Name = callItem.Name;
        // The picture state comes from the service using the path and initials, both here and in
        // UpdateValue.
        UserPicture = userPictureService.Get(callItem.PicturePath, callItem.Initials);
        PictureUrl = callItem.PictureUrl;
        Status = callItem.Status;
        CanAnswer = callItem.CanAnswer;
        IsSelected = callItem.IsSelected;
        ActivationTime = callItem.ActivationTime;
        SignalLevel = callItem.SignalLevel;
        _initialShowBarGraphSetting = callItem.ShowSignalLevel;
        ResolvedName = callItem.ResolvedName;
        LcName = callItem.LocalConnectionName;
        Facilities = callItem.Facilities;
        CrmUrl = callItem.CrmUrl;
        Screening = callItem.Screening;
        IsCrmContact = callItem.IsCrmContact;
        IsPhoneBookContact = callItem.IsPhoneBookContact;
        ContactResolved = callItem.ContactResolved;
        HasContact = callItem.HasContact;
        IsExternalLineCall = callItem.IsExternalLineCall;
        IsConferenceCall = callItem.IsConferenceCall;
        // This is pushed before the subscriptions below exist. The subject keeps it, so the
        // combined stream sees it when it subscribes.
        _showSignalLevel.OnNext(callItem.ShowSignalLevel);

        // SwitchMap drops the previous one-second ticker whenever ActivationTime changes.
        // StartWith(0) emits at once, so Timer is set without waiting a second. A null activation
        // time formats TimeSpan.Zero, and the ticker on the Main scheduler still runs.
        this.WhenValueChanged(x => x.ActivationTime, true)
            .SwitchMap(time => Observable.Interval(TimeSpan.FromSeconds(1), provider.Main)
                .StartWith(0L)
                .Select(_ => time))
            .Select(time => DateTimeUtils.FormatHourMinSec(time.HasValue ? time.Value.TimePassed(true) : TimeSpan.Zero))
            .ToPropertyEx(this, x => x.Timer)
            .DisposeWith(_subscriptions);

        // Adding a contact is offered only when all of these hold: the lookup finished without a
        // match, there is a number, there is no CRM link, the call is not a conference and it is
        // an external line call.
        this.WhenAnyValue(
                item => item.ContactResolved,
                item => item.HasContact,
                item => item.Number,
                item => item.CrmUrl,
                item => item.IsConferenceCall,
                item => item.IsExternalLineCall,
                (contactResolved, hasContact, number, crmUrl, isConference, isOtherPartyExternalLine) =>
                {
                    // A lookup that found a contact suppresses the offer, and so does a lookup
                    // that has not finished.
                    var isAllResolved = contactResolved && !hasContact;
                    var isNotEmpty = !string.IsNullOrEmpty(number);
                    var isNotCrm = crmUrl is null;
                    return isAllResolved
                        && isNotEmpty
                        && isNotCrm
                        && !isConference
                        && isOtherPartyExternalLine;
                })
            .ToPropertyEx(this, item => item.ShowAddContact)
            .DisposeWith(_subscriptions);

        // Prepend mirrors the caller's stream as is; the call item plays no part in it.
        prependStream
            .ToPropertyEx(this, item => item.Prepend)
            .DisposeWith(_subscriptions);

        // Every item follows the repository's shared status stream. The icon shows only for the
        // Enabled status.
        callMonitoringRepository
            .StatusStream
            .Select(status => status == QualityMonitoringStatus.Enabled)
            .ToPropertyEx(this, item => item.ShowMonitoringIcon)
            .DisposeWith(_subscriptions);

        // The CRM button shows whenever a CRM link exists.
        this.WhenValueChanged(item => item.CrmUrl)
            .Select(url => url is not null)
            .ToPropertyEx(this, item => item.ShowCrmButton)
            .DisposeWith(_subscriptions);

        // The label needs a null CrmUrl and the button a non-null one, so the two are never shown
        // together.
        this.WhenAnyValue(item => item.IsCrmContact,
                item => item.CrmUrl,
                (isCrm, crmUrl) => isCrm
                                   && crmUrl is null)
            .ToPropertyEx(this, item => item.ShowCrmLabel)
            .DisposeWith(_subscriptions);

        // The name section shows if either name is non-empty or either CRM flag is set. For
        // example, an empty Name with a non-empty ResolvedName gives true, and all empty with no
        // CRM gives false.
        Observable.CombineLatest(
                this.WhenAnyValue(item => item.ResolvedName).Select(string.IsNullOrEmpty),
                this.WhenAnyValue(item => item.Name).Select(string.IsNullOrEmpty),
                this.WhenAnyValue(item => item.ShowCrmLabel),
                this.WhenAnyValue(item => item.ShowCrmButton),
                (resolvedNameIsEmpty, nameIsEmpty, crmLabel, crmButton)
                    => !resolvedNameIsEmpty || !nameIsEmpty || crmLabel || crmButton)
            .ToPropertyEx(this, item => item.ShowNameSection)
            .DisposeWith(_subscriptions);

        // The signal level is hidden while the monitoring icon is shown. _showSignalLevel takes
        // the call item's flag here and on every UpdateValue. DistinctUntilChanged drops repeats
        // from every update.
        this.WhenValueChanged(vm => vm.ShowMonitoringIcon)
            .CombineLatest(_showSignalLevel, (monitoring, signal)
                => !monitoring && signal)
            .DistinctUntilChanged()
            .ToPropertyEx(this, item => item.ShowSignalLevel)
            .DisposeWith(_subscriptions);
    }

    public string Id { get; }

    /// <summary>
    /// Copies a newer snapshot of the same call onto this item. The [Reactive] setters raise change
    /// notifications only for values that differ, so derived properties recompute only where
    /// something changed.
    /// </summary>
    public void UpdateValue(CallItem value)
    {
        Number = value.Number;
        Name = value.Name;
        LcName = value.LocalConnectionName;
        UserPicture = _userPictureService.Get(value.PicturePath, value.Initials);
        Status = value.Status;
        CanAnswer = value.CanAnswer;
        IsSelected = value.IsSelected;
        IsExternalLineCall = value.IsExternalLineCall;
        ActivationTime = value.ActivationTime;
        SignalLevel = value.SignalLevel;
        ResolvedName = value.ResolvedName;
        Facilities = value.Facilities;
        CrmUrl = value.CrmUrl;
        IsPhoneBookContact = value.IsPhoneBookContact;
        IsCrmContact = value.IsCrmContact;
        ContactResolved = value.ContactResolved;
        HasContact = value.HasContact;
        Screening = value.Screening;
        IsConferenceCall = value.IsConferenceCall;

        // The flag goes through the subject rather than a property, so it reaches bindings only
        // through the combined ShowSignalLevel.
        _showSignalLevel.OnNext(value.ShowSignalLevel);
    }

    public void Dispose()
    {
        // After this the derived properties stop updating, though UpdateValue can still set the
        // plain properties.
        _subscriptions.Dispose();
    }
}

public class BindingCallItemComparer : BaseComparer<BindingCallItem>
{
    /// <summary>
    /// The comparer holds no state, so this one shared instance serves every sort.
    /// </summary>
    public static readonly BindingCallItemComparer Instance = new();

    /// <summary>
    /// A selected x sorts first, otherwise a selected y does. Only when neither is selected does
    /// CreateTime decide, oldest first. For example, two unselected items created five seconds
    /// apart give a negative result with the older one as x.
    /// </summary>
    protected override int CompareNotNull(BindingCallItem x, BindingCallItem y)
    {
        if (x.IsSelected)
        {
            return -1;
        }

        if (y.IsSelected)
        {
            return 1;
        }

        return x.CreateTime.CompareTo(y.CreateTime);
    }
}
