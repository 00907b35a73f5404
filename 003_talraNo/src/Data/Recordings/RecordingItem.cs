/*
 * Builds the view-model for one call recording row from a RecordingRecord and its owning Profile.
 * Dates, duration, summary and the transcription flag are computed once in the constructor.
 * Display name, avatar, the number-and-name pair, contact editability and deletion permission are
 * ReactiveUI output properties fed by observables. The constructor assigns Number and Contact
 * before wiring those streams, because the wiring methods read them. Every subscription, the file
 * view-model, the instance counter and the call and chat menu activations are collected in one
 * CompositeDisposable, which Dispose releases.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Controls;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.FileManager;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Profiles;
using _talraNo.Data.Recordings.UI;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using _talraNo.Telephony;
using ReactiveUI.Fody.Helpers;
using DynamicData.Binding;
using ReactiveUI;
using Serilog;
using static _talraNo.Data.Contacts.ContactsExtensions;

namespace _talraNo.Data.Recordings;

public sealed class RecordingItem : ReactiveObject, IDisposable
{
    /// <summary>
    /// Owns everything this item starts, so a single Dispose tears down the output-property
    /// subscriptions and both menu activations.
    /// </summary>
    private readonly CompositeDisposable _subscriptions = new();
    private readonly InstanceCounter<RecordingItem> _counter = new();

    private readonly string _vmailMenuNumber;
    private readonly ILocalizationService _localizationService;
    private readonly IUserPictureService _userPictureService;
    private readonly IExtensionsService _extensionsService;

    public int Id { get; }
    public RecordingProfileInfo ProfileInfo { get; }

    /// <summary>
    /// Participant display names joined with ", ", recomputed whenever the family-name-first
    /// setting emits.
    /// </summary>
    [ObservableAsProperty]
    public string? Name { get; }

    public string StartDate { get; }
    public string Duration { get; }
    public string? Summary { get; }
    public bool HasTranscription { get; }
    public bool CanUseDetailedTemplate { get; }
    public bool IsArchived { get; }

    [ObservableAsProperty]
    public bool IsDeletionAllowed { get; }

    [ObservableAsProperty]
    public UserPictureState UserPicture { get; }

    /// <summary>
    /// Left null unless Participants.ContainsSingleElement() holds in the constructor.
    /// </summary>
    public string Number { get; }

    /// <summary>
    /// Pairs the constructor-set Number with the latest Name.
    /// </summary>
    [ObservableAsProperty]
    public (string Number, string? Name) NumberAndName { get; }

    public Contact? Contact { get; }

    [ObservableAsProperty]
    public bool CanContactBeEdited { get; }

    /// <summary>
    /// True only when no contact was matched and there are fewer than two participants.
    /// </summary>
    public bool CanNewContactBeCreated { get; }

    public RecordingFileVm File { get; }
    public CallMenuVm CallMenu { get; }
    public ChatContextMenuVm ChatContextMenu { get; }

    public RecordingItem(
        Profile profile,
        RecordingRecord recordingRecord,
        bool canRequestTranscriptions,
        bool canUseDetailedTemplate,
        string vmailMenuNumber,
        CommunicationMenuFactory communicationMenuFactory,
        IObservable<bool> isFamilyNameFirstStream,
        IObservable<bool> canModifyCompanyPhonebookStream,
        IObservable<bool> isDeletionAllowedStream,
        ILogger logger,
        ILocalizationService localizationService,
        IUserPictureService userPictureService,
        IFileManager recordingFileManager,
        IExtensionsService extensionsService,
        IPathProvider pathProvider)
    {
        ArgumentNullException.ThrowIfNull(profile);
        ArgumentNullException.ThrowIfNull(recordingRecord);
        ArgumentNullException.ThrowIfNull(communicationMenuFactory);
        ArgumentNullException.ThrowIfNull(isFamilyNameFirstStream);
        ArgumentNullException.ThrowIfNull(canModifyCompanyPhonebookStream);
        ArgumentNullException.ThrowIfNull(isDeletionAllowedStream);
        ArgumentNullException.ThrowIfNull(logger);
        ArgumentNullException.ThrowIfNull(localizationService);
        ArgumentNullException.ThrowIfNull(userPictureService);
        ArgumentNullException.ThrowIfNull(recordingFileManager);
        ArgumentNullException.ThrowIfNull(extensionsService);
        ArgumentNullException.ThrowIfNull(pathProvider);

        _userPictureService = userPictureService;
        _extensionsService = extensionsService;
        _localizationService = localizationService;
        _vmailMenuNumber = vmailMenuNumber;

        Id = recordingRecord.Id;
        // Uses only the first of the profile's domains.
        ProfileInfo = new RecordingProfileInfo(profile.Guid, profile.Domains[0], profile.Number);
        StartDate = recordingRecord.StartDate.ToFormattedLocalDateTimeString();
        Duration = ToDateDiffStringFormat(recordingRecord.StartDate, recordingRecord.EndDate);
        // An "N/A" placeholder summary is turned into null, so the row shows no summary.
        Summary = SanitizeSummary(recordingRecord.Summary);
        IsArchived = recordingRecord.IsArchived;
        HasTranscription = GetHasTranscription(recordingRecord, canRequestTranscriptions);
        CanUseDetailedTemplate = canUseDetailedTemplate;
        File = new RecordingFileVm(logger, pathProvider, ProfileInfo, recordingRecord.Id, recordingFileManager);
        
        // The menu is built here but activated only at the end of the constructor, once Number,
        // Contact and Name have been set.
        CallMenu = CreateCallMenu(profile, communicationMenuFactory);
        
        // With two or more participants, Number and Contact stay null, so no new contact can be
        // created and the avatar falls back to the group picture.
        if (recordingRecord.Participants.ContainsSingleElement())
        {
            var participant = recordingRecord.Participants[0];
            Number = GetRecordingParticipantNumber(participant);
            Contact = participant.Contact;
        }

        // Zero participants also counts here, giving no contact, the default avatar and permission
        // to create a new contact.
        var hasLessThanTwoParticipants = recordingRecord.Participants.Count < 2;
        CanNewContactBeCreated = CanCreateNewContact(hasLessThanTwoParticipants);

        SetDisplayName(recordingRecord, isFamilyNameFirstStream);
        SetDisplayAvatar(hasLessThanTwoParticipants);
        SetNumberAndName();
        SetContactEditability(canModifyCompanyPhonebookStream);

        // When the record itself forbids deletion, the permission stream is ignored and the
        // property stays false; otherwise it follows the stream.
        if (recordingRecord.CanBeDeleted is false)
        {
            IsDeletionAllowed = false;
        }
        else
        {
            SetIsDeletionAllowed(isDeletionAllowedStream);
        }

        _counter.DisposeWith(_subscriptions);
        File.DisposeWith(_subscriptions);
        CallMenu.Activator.Activate().DisposeWith(_subscriptions);
        // Created after Contact and Number are set, since its source stream reads both.
        ChatContextMenu = communicationMenuFactory.Create(CreateChatCommunicationSourceStream());
        ChatContextMenu.Activator.Activate().DisposeWith(_subscriptions);
    }

    /// <summary>
    /// For example, a start of 10:00:00 and an end of 10:01:30 give a 90-second span, which
    /// FormatSecOrMin renders using the localization service.
    /// </summary>
    private string ToDateDiffStringFormat(DateTime startDate, DateTime endDate)
    {
        var timeSpan = endDate - startDate;
        return timeSpan.FormatSecOrMin(_localizationService);
    }

    /// <summary>
    /// Returns null for a null or empty summary, or one equal to "N/A" after trimming and ignoring
    /// case. For example, "  n/a " gives null, while "N/A pending" is returned unchanged and
    /// untrimmed.
    /// </summary>
    private static string? SanitizeSummary(string? summary)
    {
        if (summary.IsNullOrEmpty())
        {
            return null;
        }

        return !summary.AsSpan().Trim().Equals("N/A", StringComparison.OrdinalIgnoreCase)
            ? summary
            : null;
    }

    private static bool GetHasTranscription(RecordingRecord recording, bool canRequestTranscriptions)
    {
        // NOTE: 'HasTranscription' is not a valid machine info when the profile 
        //  cannot request for the AI summary option, we then should check for an existent summary
        return canRequestTranscriptions
            ? recording.HasTranscription
            : !recording.Summary.IsNullOrEmpty();
    }

    /// <summary>
    /// Depends on Contact already being assigned, so it must run after the participant block in the
    /// constructor.
    /// </summary>
    private bool CanCreateNewContact(bool hasLessThanTwoParticipants)
    {
        return Contact is null && hasLessThanTwoParticipants;
    }

    private CallMenuVm CreateCallMenu(
        Profile profile,
        CommunicationMenuFactory communicationMenuFactory)
    {
        // Replay(1).RefCount shares one upstream subscription among all menu subscribers and hands
        // late subscribers the latest source. The upstream is disconnected when the last
        // subscriber leaves.
        var callCommunicationSourceStream = CallContextCommunicationSource.Create(
                _extensionsService,
                this.WhenValueChanged(item => item.Contact),
                this.WhenValueChanged(item => item.Number),
                this.WhenValueChanged(item => item.Name),
                profile.Number)
            .Replay(1)
            .RefCount();
        return communicationMenuFactory.Create(callCommunicationSourceStream);
    }

    private IObservable<ChatContextCommunicationSource> CreateChatCommunicationSourceStream()
    {
        return ChatContextCommunicationSource.Create(
                this.WhenValueChanged(item => item.Contact),
                this.WhenValueChanged(item => item.Number),
                ProfileInfo.ExtensionNumber)
            .Replay(1)
            .RefCount();
    }

    /// <summary>
    /// Number is read each time a Name arrives, so every pair carries the constructor-set Number.
    /// </summary>
    private void SetNumberAndName()
    {
        this.WhenValueChanged(item => item.Name)
            .Select(name => (Number, name))
            .ToPropertyEx(this, item => item.NumberAndName)
            .DisposeWith(_subscriptions);
    }

    /// <summary>
    /// Emits nothing until isFamilyNameFirstStream emits. Each emission rebuilds the names of all
    /// participants; for example, participants labelled "Anna 101" and "Bob 102" become "Anna 101,
    /// Bob 102".
    /// </summary>
    private void SetDisplayName(RecordingRecord recordingRecord, IObservable<bool> isFamilyNameFirstStream)
    {
        isFamilyNameFirstStream
            .Select(isFamilyNameFirst =>
            {
                var participantsToDisplay = recordingRecord.Participants
                    .Select(recordingParticipant =>
                        GetRecordingParticipantName(recordingParticipant, _vmailMenuNumber, isFamilyNameFirst));

                return participantsToDisplay.JoinToString(", ");
            })
            .ToPropertyEx(this, item => item.Name)
            .DisposeWith(_subscriptions);
    }

    /// <summary>
    /// There are three cases. With a matched contact, the avatar follows the picture service. With
    /// no contact and fewer than two participants, it is the default picture. Otherwise it is a
    /// group picture with a localized label.
    /// </summary>
    private void SetDisplayAvatar(bool hasLessThanTwoParticipants)
    {
        var userPictureStateStream = Contact is null
            ? Observable.Return(hasLessThanTwoParticipants
                ? UserPictureState.Default
                : UserPictureState.CreateUserGroup(_localizationService.GetString("t_GroupRecordingDescription/Text")))
            : _userPictureService.GetForContact(Contact);

        userPictureStateStream
            .ToPropertyEx(this, item => item.UserPicture)
            .DisposeWith(_subscriptions);
    }

    /// <summary>
    /// With a contact, editability is re-evaluated through Contact.CanModify on each
    /// phonebook-permission emission, and repeated values are dropped. Without a contact it stays
    /// false.
    /// </summary>
    private void SetContactEditability(IObservable<bool> canModifyCompanyPhonebookStream)
    {
        var editableContactRecordingStream = Contact is not null
            ? canModifyCompanyPhonebookStream.Select(Contact.CanModify).DistinctUntilChanged()
            : Observable.Return(false);
        editableContactRecordingStream
            .ToPropertyEx(this, item => item.CanContactBeEdited)
            .DisposeWith(_subscriptions);
    }

    private void SetIsDeletionAllowed(IObservable<bool> isDeletionAllowedStream)
    {
        isDeletionAllowedStream
            .ToPropertyEx(this, item => item.IsDeletionAllowed)
            .DisposeWith(_subscriptions);
    }

    /// <summary>
    /// Gets the number of the recording participant
    /// </summary>
    private static string GetRecordingParticipantNumber(RecordingParticipantRecord recordingParticipant)
    {
        var contact = recordingParticipant.Contact;

        // Case: If this is a bridged extension, then prefer showing the extension instead of the did number
        if (contact?.Type == ContactType.BridgetExtension &&
            contact.ExtensionInfo?.ExtensionWithoutPrefix == recordingParticipant.CallerId)
        {
            return contact.ExtensionInfo.Extension;
        }

        // Outside the bridged-extension case, the DnType decides: extensions show DnName, external
        // lines show CallerId, and every other type shows the raw Dn.
        var number = recordingParticipant.DnType switch
        {
            MyPhone.Notifications.DnType.Extension => recordingParticipant.DnName,
            MyPhone.Notifications.DnType.ExternalLine => recordingParticipant.CallerId,
            _ => recordingParticipant.Dn
        };

        return number!;
    }

    /// <summary>
    /// Builds "name[ -&gt; VM][ number]". The caller ID text falls back to the participant number
    /// when DnName is empty or equals CallerId. Ring groups skip DidNumberTools and use the
    /// contact's display name or DnName. For example, name "Reception", number "100" and type
    /// SpecialMenu give "Reception -&gt; VM 100"; if name equals number, nothing is appended.
    /// </summary>
    private string GetRecordingParticipantName(RecordingParticipantRecord recordingParticipant, string vmailMenuNumber, bool isFamilyNameFirst)
    {
        var recordingParticipantNumber = GetRecordingParticipantNumber(recordingParticipant);
        var callerIdAsString = string.Empty;
        if (recordingParticipant.DnName == recordingParticipant.CallerId || recordingParticipant.DnName.IsEmpty())
        {
            callerIdAsString = recordingParticipantNumber;
        }
        else
        {
            callerIdAsString = recordingParticipant.DnName;
        }

        var name = recordingParticipant.DnType != MyPhone.Notifications.DnType.RingGroup
            ? _talraNo.Utility.DidNumberTools.GetDisplayName(_localizationService, recordingParticipantNumber, callerIdAsString,
                recordingParticipant.Contact, isFamilyNameFirst)
            : recordingParticipant.Contact?.GetDisplayName(isFamilyNameFirst, false, true)
                ?? recordingParticipant.DnName;

        var suffix = recordingParticipant.DnType == MyPhone.Notifications.DnType.SpecialMenu ? " -> VM" : string.Empty;
        var prefix = name != recordingParticipantNumber ? " " + recordingParticipantNumber : string.Empty;

        return name + suffix + prefix;
    }

    /// <summary>
    /// Releases the subscriptions, file view-model, counter and menu activations together.
    /// </summary>
    public void Dispose() => _subscriptions.Dispose();
}
