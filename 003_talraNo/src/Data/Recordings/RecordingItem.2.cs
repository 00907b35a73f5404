/*
 * Builds a reactive view model for one call recording from a profile and a RecordingRecord. The
 * constructor copies the fixed fields from the record. It then turns the caller-supplied streams
 * (name order, phonebook permission, deletion permission) and the picture service into property
 * helpers for Name, UserPicture, CanContactBeEdited and IsDeletionAllowed. Those subscriptions,
 * the file view model, the instance counter and the call menu activation all go into one
 * CompositeDisposable, which Dispose releases. Number and Contact are set only when the recording
 * has exactly one participant, and the later constructor steps read them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using MyPhone.Notifications;
using _talraNo.Controls;
using _talraNo.Data.Contacts;
using _talraNo.Data.Profiles;
using _talraNo.Data.Recordings.UI;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Recordings;

public sealed class RecordingItem : ReactiveObject, IDisposable
{
    /// <summary>
    /// Owns the subscriptions and child disposables created in the constructor, so disposing it
    /// ends them together.
    /// </summary>
    private readonly CompositeDisposable _subscriptions = new();
    private readonly InstanceCounter<RecordingItem> _counter = new();
    /// <summary>
    /// Per-recording permission taken from the record; SetIsDeletionAllowed ANDs it with each value
    /// of the shared deletion stream.
    /// </summary>
    private readonly bool _canBeDeletedByCurrentUser;
    private readonly ILocalizationService _localizationService;
    private readonly IUserPictureService _userPictureService;
    private ObservableAsPropertyHelper<string?>? _name;
    private ObservableAsPropertyHelper<bool>? _isDeletionAllowed;
    private ObservableAsPropertyHelper<UserPictureState>? _userPicture;
    private ObservableAsPropertyHelper<bool>? _canContactBeEdited;
    
    public int Id { get; }
    public RecordingProfileInfo ProfileInfo { get; }
    [ObservableAsProperty] public string? Name => _name?.Value;
    public DateTime StartDate { get; }
    public string StartDateDisplayString { get; }
    public string DurationDisplayString { get; }
    public string? Transcription { get; }
    public bool IsArchived { get; }
    /// <summary>
    /// Falls back to false while the helper field is still null.
    /// </summary>
    [ObservableAsProperty] public bool IsDeletionAllowed => _isDeletionAllowed?.Value ?? false;
    [ObservableAsProperty] public UserPictureState UserPicture => _userPicture?.Value;
    /// <summary>
    /// Assigned only in the single-participant branch of the constructor; otherwise it keeps its
    /// default.
    /// </summary>
    public string Number { get; }
    public Contact? Contact { get; }
    [ObservableAsProperty] public bool CanContactBeEdited => _canContactBeEdited?.Value ?? false;
    public bool CanNewContactBeCreated { get; }
    public RecordingFileVm File { get; }
    public CallMenuVm CallMenu { get; }

    public RecordingItem(
        Profile profile,
        RecordingRecord recordingRecord,
        CommunicationMenuFactory communicationMenuFactory,
        IObservable<bool> isFamilyNameFirstStream,
        IObservable<bool> canModifyCompanyPhonebookStream,
        IObservable<bool> isDeletionAllowedStream,
        ILocalizationService localizationService,
        IUserPictureService userPictureService,
        IRecordingFileManager recordingFileManager)
    {
        ArgumentNullException.ThrowIfNull(profile);
        ArgumentNullException.ThrowIfNull(recordingRecord);
        ArgumentNullException.ThrowIfNull(communicationMenuFactory);
        ArgumentNullException.ThrowIfNull(isFamilyNameFirstStream);
        ArgumentNullException.ThrowIfNull(canModifyCompanyPhonebookStream);
        ArgumentNullException.ThrowIfNull(isDeletionAllowedStream);
        ArgumentNullException.ThrowIfNull(localizationService);
        ArgumentNullException.ThrowIfNull(userPictureService);
        ArgumentNullException.ThrowIfNull(recordingFileManager);

        _userPictureService = userPictureService;
        _localizationService = localizationService;
        Id = recordingRecord.Id;
        // Indexes the first domain, so a profile with an empty Domains list makes construction
        // throw.
        ProfileInfo = new RecordingProfileInfo(profile.GUID, profile.Domains[0], profile.Number);
        StartDate = recordingRecord.StartDate;
        StartDateDisplayString = ToDateStringFormat(recordingRecord.StartDate);
        DurationDisplayString = ToDateDiffStringFormat(recordingRecord.StartDate, recordingRecord.EndDate);
        Transcription = recordingRecord.Transcription;
        IsArchived = recordingRecord.IsArchived;
        _canBeDeletedByCurrentUser = recordingRecord.CanBeDeleted;
        // Number and Contact describe the other side only for a one-participant recording; with
        // zero or several participants both stay unset.
        if (recordingRecord.Participants.ContainsSingleElement())
        {
            var recordingParticipant = recordingRecord.Participants[0];
            Number = GetRecordingParticipantNumber(recordingParticipant);
            Contact = recordingParticipant.Contact;
        }
        File = new RecordingFileVm(ProfileInfo, recordingRecord.Id, recordingRecord.StartDate, recordingFileManager);
        // Zero participants also counts as fewer than two, so such a recording allows creating a
        // contact and shows the default picture.
        var hasLessThanTwoParticipants = recordingRecord.Participants.Count < 2;
        CanNewContactBeCreated = CanCreateNewContact(hasLessThanTwoParticipants);
        // Contact and Number are already set here, which matters because CanCreateNewContact,
        // SetDisplayAvatar and SetContactEditability read Contact once. The call menu watches Name
        // through WhenValueChanged, so it still sees the name that SetDisplayName produces
        // afterwards.
        CallMenu = CreateCallMenu(profile, communicationMenuFactory);
        SetDisplayName(recordingRecord, isFamilyNameFirstStream);
        SetDisplayAvatar(hasLessThanTwoParticipants);
        SetContactEditability(canModifyCompanyPhonebookStream);
        SetIsDeletionAllowed(isDeletionAllowedStream);
        _counter.DisposeWith(_subscriptions);
        File.DisposeWith(_subscriptions);
        // Activating the menu's activator starts it; the returned disposable deactivates it when
        // this item is disposed.
        CallMenu.Activator.Activate().DisposeWith(_subscriptions);
    }

    public void Dispose()
    {
        _subscriptions.Dispose();
    }
    
    /// <summary>
    /// Converts to local time only for display; StartDate itself keeps the value from the record.
    /// </summary>
    private static string ToDateStringFormat(DateTime date)
    {
        return DateTimeUtils.FormatLong(date.ToLocalTime());
    }
    
    private string ToDateDiffStringFormat(DateTime startDate, DateTime endDate)
    {
        // Duration is end minus start; for example, a start at 10:00:00 and an end at 10:01:30
        // pass a 90-second span to FormatSecOrMin.
        return DateTimeUtils.FormatSecOrMin(endDate - startDate, _localizationService);
    }

    private bool CanCreateNewContact(bool hasLessThanTwoParticipants)
    {
        return Contact is null && hasLessThanTwoParticipants;
    }
    
    private CallMenuVm CreateCallMenu(Profile profile, CommunicationMenuFactory communicationMenuFactory) 
    {
        var contact = this.WhenValueChanged(item => item.Contact);
        var number = this.WhenValueChanged(item => item.Number);
        var name = this.WhenValueChanged(item => item.Name);
        // Replay(1) with RefCount shares one upstream subscription among the menu's subscribers
        // and hands a late subscriber the latest context.
        var source = CallContextCommunicationSource
            .Create(contact, number, name, profile.Number)
            .Replay(1)
            .RefCount();
        
        return communicationMenuFactory.Create(source);
    }

    private void SetDisplayName(RecordingRecord recordingRecord, IObservable<bool> isFamilyNameFirstStream)
    {
        // Recomputes the whole joined name each time the name-order flag emits.
        isFamilyNameFirstStream.Select(isFamilyNameFirst =>
        {
            return ComposeDisplayName(recordingRecord.Participants, isFamilyNameFirst);
        })
        .ToPropertyEx(this, item => item.Name)
        .DisposeWith(_subscriptions);
    }
    
    private void SetDisplayAvatar(bool hasLessThanTwoParticipants)
    {
        IObservable<UserPictureState> stream;
        // With a contact, the picture follows the service stream. Otherwise it is one fixed value:
        // Default for zero or one participant, UserGroup for two or more.
        if (Contact is not null)
        {
            stream = _userPictureService.GetForContact(Contact);
        }
        else
        {
            stream = Observable.Return(hasLessThanTwoParticipants ? UserPictureState.Default : UserPictureState.UserGroup);
        }
        stream.ToPropertyEx(this, item => item.UserPicture).DisposeWith(_subscriptions);
    }
    
    /// <summary>
    /// Without a contact, editability is a constant false. With one, each phonebook permission
    /// value is mapped through Contact.CanModify, and repeated results are dropped.
    /// </summary>
    private void SetContactEditability(IObservable<bool> canModifyCompanyPhonebookStream)
    {
        (Contact is not null ? canModifyCompanyPhonebookStream.Select(Contact.CanModify).DistinctUntilChanged() : Observable.Return(false))
            .ToPropertyEx(this, item => item.CanContactBeEdited)
            .DisposeWith(_subscriptions);
    }

    private void SetIsDeletionAllowed(IObservable<bool> isDeletionAllowedStream)
    {
        // Both flags must hold; for example, a stream value of true with a record that cannot be
        // deleted yields false.
        isDeletionAllowedStream.Select(isDeletionAllowed => isDeletionAllowed && _canBeDeletedByCurrentUser)
            .ToPropertyEx(this, item => item.IsDeletionAllowed)
            .DisposeWith(_subscriptions);
    }

    private string ComposeDisplayName(IReadOnlyCollection<RecordingParticipantRecord> recordingParticipants, bool isFamilyNameFirst)
    {
        // Joins every participant's label with ", ", so two participants give "label1, label2" in
        // record order.
        return string.Join(", ", recordingParticipants.Select(recordingParticipant =>
        {
            return GetRecordingParticipantName(recordingParticipant, isFamilyNameFirst);
        }));
    }
    
    private static string GetRecordingParticipantNumber(RecordingParticipantRecord recordingParticipant)
    {
        // None uses DnName, ExternalLine uses the caller ID, and any other type uses the Dn.
        return recordingParticipant.DnType switch
        {
            DnType.None => recordingParticipant.DnName,
            DnType.ExternalLine => recordingParticipant.CallerId,
            _ => recordingParticipant.Dn
        };
    }
    
    private string GetRecordingParticipantName(RecordingParticipantRecord recordingParticipant, bool isFamilyNameFirst)
    {
        var number = GetRecordingParticipantNumber(recordingParticipant);
        // Uses the caller ID when DnName is null or empty.
        var dnName = recordingParticipant.DnName.IsNullOrEmpty() ? recordingParticipant.CallerId : recordingParticipant.DnName;
        
        // Conference participants bypass DidNumberTools and take the contact's name, or DnName
        // when there is no contact.
        var displayName = recordingParticipant.DnType != DnType.Conference
            ? DidNumberTools.GetDisplayName(_localizationService, number, dnName, recordingParticipant.Contact, isFamilyNameFirst)
            : recordingParticipant.Contact?.GetDisplayName(isFamilyNameFirst) ?? recordingParticipant.DnName;

        // SpecialMenu participants get " -> VM" appended after the name.
        var voicemailOrConf = recordingParticipant.DnType == DnType.SpecialMenu ? " -> VM" : string.Empty;
        // The number is appended only when it differs from the shown name; for example, name
        // "Sales" with number "101" gives "Sales 101", while name "101" with number "101" stays
        // "101".
        var numberOrConf = displayName != number ? " " + number : string.Empty;
        return displayName + voicemailOrConf + numberOrConf;
    }
}

/// <summary>
/// One participant of a recording as the record supplies it; Contact is null when no contact
/// matched.
/// </summary>
public sealed record RecordingParticipantRecord (
    string Dn,
    string DnName,
    DnType DnType,
    string CallerId,
    Contact? Contact
);

/// <summary>
/// Identifies the owning profile and is handed to RecordingFileVm along with the recording id and
/// start date.
/// </summary>
public sealed record RecordingProfileInfo (
    string Guid,
    string Domain,
    string ExtensionNumber
);
