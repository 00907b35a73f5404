/*
 * Wraps one call-history record as a reactive view model. The constructor copies the fixed fields
 * from the record, then binds the display properties to the name-order, phonebook-permission and
 * block-setting streams, so those properties recompute whenever a stream emits. It also builds the
 * call and chat context menus from the contact, number and extension, and activates them.
 * QueueDealStatus is the only settable input, and four derived properties follow it. Every
 * subscription, menu activation and the instance counter go into one CompositeDisposable, so
 * Dispose releases them all together.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

using MyPhone.Notifications;

using _talraNo.Controls;
using _talraNo.Data.CallForwarding.UI.Helpers;
using _talraNo.Data.Chats;
using _talraNo.Utility;
using _talraNo.Data.Contacts;
using Contact = _talraNo.Data.Contacts.Contact;
using _talraNo.Data.Extensions;
using _talraNo.Data.Monitoring;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using _talraNo.Telephony;

using DynamicData.Binding;


namespace _talraNo.Data.CallHistory;


public sealed class CallHistoryItem : ReactiveObject, IDisposable
{
    /// <summary>
    /// Suffix marking special-menu (voicemail) entries in the title.
    /// </summary>
    const string VMailPostfix = "-> VM";


    readonly ILocalizationService _localizationService;
    /// <summary>
    /// Lives as long as the item; it is added to _subscriptions at the end of the constructor, so
    /// it is disposed along with the item.
    /// </summary>
    readonly InstanceCounter<CallHistoryItem> _counter = new();
    /// <summary>
    /// Collects every handle the constructor creates; Dispose disposes it once.
    /// </summary>
    readonly CompositeDisposable _subscriptions = new();


    public CallHistoryItem(
        string profileGuid,
        ILocalizationService localizationService,
        IUserPictureService userPictureService,
        IExtensionsService extensionsService,
        CallHistoryRecord recent,
        CommunicationMenuFactory communicationMenuFactory,
        IObservable<bool> isFamilyNameFirstStream,
        IObservable<bool> canModifyCompanyPhonebookStream,
        IObservable<bool> blockNumberEnabled,
        string myExtension,
        string voiceMailMenuNumber
    )
    {
        _localizationService = localizationService;

        ProfileGuid = profileGuid;
        Id = recent.Id;
        Number = recent.PartyNumber;
        StartTime = recent.StartTime;
        // A missing duration becomes an empty string, so bindings never see null.
        Duration = recent.Duration ?? string.Empty;
        Type = recent.Type;
        QueueNumber = recent.QueueNumber;
        QueueDealStatus = recent.QueueDealStatus;
        Contact = recent.PartyContact;
        IsDeletionAllowed = recent.IsDeletionAllowed;
        ReportAvailable = recent.HasQualityRecords;

        // Title is rebuilt on each name-order emission, because the display name from
        // DidNumberTools depends on whether the family name comes first.
        isFamilyNameFirstStream
            .Select(familyNameFirst =>
            {
                var displayName = DidNumberTools.GetDisplayName(
                    _localizationService,
                    recent.PartyNumber,
                    recent.PartyName,
                    recent.PartyContact,
                    familyNameFirst);

                var number = recent.PartyNumber;

                return CreateTitle(displayName, number, recent.PartyNumberType);
            })
            .ToPropertyEx(this, item => item.Title)
            .DisposeWith(_subscriptions);

        // Blocking needs both the global setting and the record's own option. For example, a true
        // setting with HasBlockNumberOption false gives false.
        blockNumberEnabled
            .Select(enabled => enabled && recent.HasBlockNumberOption)
            .ToPropertyEx(this, item => item.IsBlockAllowed)
            .DisposeWith(_subscriptions);

        isFamilyNameFirstStream
            .Select(isFamilyNameFirst => ComposeCallDetailsString(recent, isFamilyNameFirst))
            .ToPropertyEx(this, item => item.CallDetails)
            .DisposeWith(_subscriptions);

        userPictureService.GetForContact(Contact)
            .ToPropertyEx(this, item => item.UserPicture)
            .DisposeWith(_subscriptions);

        // With no contact, editing is fixed at false. Otherwise each permission value goes through
        // Contact.CanModify, and DistinctUntilChanged drops repeated results.
        var canEditObs = Contact is null
            ? Observable.Return(false)
            : canModifyCompanyPhonebookStream.Select(Contact.CanModify).DistinctUntilChanged();
        canEditObs.ToPropertyEx(this, item => item.CanEditContact).DisposeWith(_subscriptions);

        // Replay(1).RefCount shares one subscription between Name and the call menu source. It
        // replays the latest name to a later subscriber while at least one subscriber remains. The
        // name is null when the record has no contact.
        var nameObs = isFamilyNameFirstStream.Select(famNameFirst => recent.PartyContact?.GetDisplayName(famNameFirst))
            .Replay(1)
            .RefCount();

        // Name starts empty, so it holds a value before the stream first emits.
        Name = string.Empty;

        nameObs.Subscribe(name => Name = name ?? string.Empty).DisposeWith(_subscriptions);

        var callContextMenuSrcObs = CallContextCommunicationSource
            .Create(extensionsService, Contact, Number, nameObs, myExtension)
            .Replay(1)
            .RefCount();

        // Contact and Number are get-only, so these WhenValueChanged streams carry their
        // constructor values.
        var chatContextMenuSrc = ChatContextCommunicationSource
            .Create(this.WhenValueChanged(item => item.Contact), this.WhenValueChanged(item => item.Number), myExtension)
            .Replay(1)
            .RefCount();

        CallMenuVm = communicationMenuFactory.Create(callContextMenuSrcObs);
        // Activation happens here rather than in a view. The returned handle is disposed with the
        // item, which ends the menu's activation.
        CallMenuVm.Activator.Activate()
            .DisposeWith(_subscriptions);

        ChatContextMenuVm = communicationMenuFactory.Create(chatContextMenuSrc);
        ChatContextMenuVm.Activator.Activate()
            .DisposeWith(_subscriptions);

        // Called after QueueDealStatus has been copied from the record, so the first emission of
        // each derived property reflects the record's status.
        ReflectQueueDealStatusChanges();
        _counter.DisposeWith(_subscriptions);
    }


    /// <summary>
    /// Joins the display name and number with ", " and appends the voicemail suffix for
    /// special-menu numbers. For example, "Ann", "101", SpecialMenu gives "Ann, 101 -&gt; VM"; an
    /// empty name with "101", not special, gives "101". With no display name, the number is
    /// returned even if it is empty.
    /// </summary>
    static string CreateTitle(string displayName, string number, NumberType numberType)
    {
        var hasDisplayName = !string.IsNullOrEmpty(displayName);
        var hasNumber = !string.IsNullOrEmpty(number);
        var isVoicemail = numberType == NumberType.SpecialMenu;

        if (hasDisplayName)
        {
            if (hasNumber)
            {
                if (!isVoicemail)
                    return displayName + ", " + number;
                else
                    return $"{displayName}, {number} {VMailPostfix}";

            }
            else
            {
                return !isVoicemail ? displayName : displayName + " -> VM";
            }
        }

        if (!isVoicemail)
            return number;
        else
            return number + " -> VM";
    }


    /// <summary>
    /// Uses the first source present, in order: the queue contact's name with no prefix, then the
    /// via contact with the localized t_Via/Text word and its extension, then the via DN's display
    /// name; otherwise it returns empty. Both via forms start with a space so they can follow other
    /// text. For example, via contact Bob with extension 200 gives " &lt;via&gt; Bob 200".
    /// </summary>
    private string ComposeCallDetailsString(CallHistoryRecord recent, bool isFamilyNameFirst)
    {
        if (recent.QueueContact is not null)
            return recent.QueueContact.GetDisplayName(isFamilyNameFirst);

        if (recent.ViaContact is not null)
        {
            var via = _localizationService.GetString("t_Via/Text");
            var dn = recent.ViaContact.ExtensionInfo?.Extension ?? string.Empty;
            return $" {via} {recent.ViaContact.GetDisplayName(isFamilyNameFirst)} {dn}";
        }

        if (recent.ViaDn is { } viaDn)
        {
            var via = _localizationService.GetString("t_Via/Text");
            return " " + via + " " + viaDn.DisplayName;
        }

        return string.Empty;
    }

    /// <summary>
    /// Each marking action is available unless the status already equals that action's target, so a
    /// null status makes all three available. For example, Dealing disables only "mark as dealing".
    /// </summary>
    private void ReflectQueueDealStatusChanges()
    {
        this.WhenValueChanged(item => item.QueueDealStatus)
            .Select(dealStatus => !dealStatus.HasValue
                || dealStatus.Value is not QueueCallDealStatus.NotDealt)
            .ToPropertyEx(this, item => item.IsMarkingAsNotDealtAvailable)
            .DisposeWith(_subscriptions);

        this.WhenValueChanged(item => item.QueueDealStatus)
            .Select(dealStatus => !dealStatus.HasValue
                || dealStatus.Value is not QueueCallDealStatus.Dealing)
            .ToPropertyEx(this, item => item.IsMarkingAsDealingAvailable)
            .DisposeWith(_subscriptions);

        this.WhenValueChanged(item => item.QueueDealStatus)
            .Select(item => !item.HasValue
                || item.Value is not QueueCallDealStatus.Dealt)
            .ToPropertyEx(this, item => item.IsMarkingAsDealtAvailable)
            .DisposeWith(_subscriptions);

        // A null status gives an empty name; otherwise the status maps to a localization key.
        // GetValueOrThrow is reached only after HasValue is true.
        this.WhenValueChanged(item => item.QueueDealStatus)
            .Select(dealStatus => !dealStatus.HasValue
                ? string.Empty
                : _localizationService.GetString(CallHistoryLocalizationHelper.GetKey(dealStatus.GetValueOrThrow())))
            .ToPropertyEx(this, item => item.QueueDealStatusName)
            .DisposeWith(_subscriptions);
    }


    public string ProfileGuid { get; }
    public int Id { get; }
    [ObservableAsProperty] public string Title { get; }
    [ObservableAsProperty] public string CallDetails { get; }
    [ObservableAsProperty] public UserPictureState UserPicture { get; }
    public string Number { get; }
    public string Name { get; private set; }
    public string StartTime { get; }
    public string Duration { get; }
    public CallHistoryRecordType Type { get; }
    public string QueueNumber { get; }
    [Reactive] public QueueCallDealStatus? QueueDealStatus { get; set; }
    [ObservableAsProperty] public string QueueDealStatusName { get; set; }
    [ObservableAsProperty] public bool CanEditContact { get; }
    [ObservableAsProperty] public bool IsMarkingAsNotDealtAvailable { get; }
    [ObservableAsProperty] public bool IsMarkingAsDealingAvailable { get; }
    [ObservableAsProperty] public bool IsMarkingAsDealtAvailable { get; }
    public bool IsDeletionAllowed { get; }
    [ObservableAsProperty] public bool IsBlockAllowed { get; }
    public Contact? Contact { get; }
    public bool ReportAvailable { get; }
    public CallQualityReport? Report { get; }
    public CallMenuVm? CallMenuVm { get; }
    public ChatContextMenuVm? ChatContextMenuVm { get; }


    public void Dispose()
    {
        _subscriptions.Dispose();
    }
}
