/*
 * Wraps one VoicemailRecord as a reactive list row: the constructor copies the record's fixed
 * fields, applies its changeable fields through Update, then wires derived output properties
 * (display name, number and name pair, toggle parameters, picture, file status, transcription
 * flag, via and heard-by text) to streams. After construction, new record data reaches the item
 * only through Update, and the derived properties recompute from the reactive fields it sets. All
 * subscriptions, the debug instance counter and any menu activations go into one
 * CompositeDisposable, so Dispose tears them down together.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Controls;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.FileManager;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Utility;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;

namespace _talraNo.Data.Voicemail;

public sealed class VoicemailListItem : ReactiveObject, IDisposable
{
    private readonly Lazy<ChatContextMenuVm> _chatContextMenuVm;
    private readonly Lazy<CallMenuVm> _callMenuVm;

    [ObservableAsProperty] public string? Name { get; }
    [ObservableAsProperty] public (string number, string name) NumberName { get; }
    [ObservableAsProperty] public VoicemailToggleParameters? ToggleParameters { get; }
    [ObservableAsProperty] public UserPictureState? UserPicture { get; }
    [ObservableAsProperty] public DownloadFileStatus FileStatus { get; }
    [Reactive] public Contact? Contact { get; private set; }
    [Reactive] public string CallerId { get; set; }
    [Reactive] public bool IsNew { get; private set; }
    public string FileName { get; }
    public string ProfileGuid { get; }
    public DateTime ReceivedAt { get; }
    [Reactive] public string? Transcription { get; private set; }
    [ObservableAsProperty] public bool HasTranscription { get; }
    [ObservableAsProperty] public bool CanUseDetailedTemplate { get; }
    [ObservableAsProperty] public string? ViaWithHeardBy { get; }

    private readonly CompositeDisposable _subscriptions;

    /// <summary>
    /// Key mirrors Id, so the item is keyed by the record id, which matches the int key of the
    /// list's change sets.
    /// </summary>
    public int Key => Id;
    public int Id { get; }
    public CallMenuVm CallMenuVm => _callMenuVm.Value;
    public ChatContextMenuVm ChatContextMenuVm => _chatContextMenuVm.Value;
    /// <summary>
    /// Formatted once in the constructor from the record's receive time and duration; Update does
    /// not refresh it.
    /// </summary>
    public string ReceivedAtWithDuration { get; }

    private readonly Util.DebugTools.InstanceCounter<VoicemailListItem> _instanceCounter;

    public VoicemailListItem(VoicemailRecord record, ILogger log, IUserPictureService userPictureService,
        IVoicemailFileManager voicemailFileManager, ILocalizationService localizationService,
        IExtensionsService extensionsService, IContactResolver contactResolver, IObservable<bool> isFamilyNameFirstStream,
        string vmailMenuNumber, string myNumber, bool canUseDetailedTemplate, CommunicationMenuFactory communicationMenuFactory)
    {
        // Created first because the instance counter and every later subscription are added to it.
        _subscriptions = new CompositeDisposable();
        _instanceCounter = new Util.DebugTools.InstanceCounter<VoicemailListItem>();
        _instanceCounter.DisposeWith(_subscriptions);

        Id = record.Id;
        FileName = record.Filename;
        ProfileGuid = record.ProfileGuid;
        ReceivedAt = record.ReceivedAt;
        ReceivedAtWithDuration = BuildReceivedAtWithDurationString(record, localizationService);
        // Sets CallerId, IsNew, Contact and Transcription before the streams below subscribe, so
        // the initial WhenAnyValue emissions already carry the record's values.
        Update(record);

        // CombineLatest waits for isFamilyNameFirstStream to emit once, so Name stays null until
        // then. After that, a change to the contact, the caller id or the name-order setting
        // recomputes it, using the CallerName of the record given to the constructor.
        this.WhenAnyValue(x => x.Contact, x => x.CallerId, (contact, callerId) => (contact, callerId))
            .CombineLatest(isFamilyNameFirstStream, (cc, isFamilyNameFirst) =>
                DidNumberTools.GetDisplayName(localizationService, cc.callerId, record.CallerName, cc.contact, isFamilyNameFirst))
            .ToPropertyEx(this, x => x.Name)
            .DisposeWith(_subscriptions);
        this.WhenAnyValue(x => x.CallerId, x => x.Name, (number, name) => (number, name))
            .ToPropertyEx(this, x => x.NumberName)
            .DisposeWith(_subscriptions);
        this.WhenAnyValue(x => x.IsNew, isNew => new VoicemailToggleParameters(Id, isNew))
            .ToPropertyEx(this, x => x.ToggleParameters)
            .DisposeWith(_subscriptions);
        // When Contact changes, Switch drops the previous contact's picture stream, so a late
        // picture for the old contact cannot overwrite the new one. No contact gives the default
        // picture.
        this.WhenAnyValue(x => x.Contact)
            .Select(contact => contact is null
                ? Observable.Return(UserPictureState.Default)
                : userPictureService.GetForContact(contact))
            .Switch()
            .ToPropertyEx(this, x => x.UserPicture)
            .DisposeWith(_subscriptions);
        // Failed status results are logged here, and UnwrapSuccessfulOrDefault is given
        // ReadyForDownloading as the fallback for them.
        voicemailFileManager.GetFileStatusStream(ProfileGuid, FileName)
            .Do(result => { if (!result.IsSuccess()) log.Error(result.Error, "Failed to get vmail file status"); })
            .UnwrapSuccessfulOrDefault(DownloadFileStatus.ReadyForDownloading)
            .ToPropertyEx(this, x => x.FileStatus)
            .DisposeWith(_subscriptions);
        this.WhenAnyValue(x => x.Transcription, transcription => !string.IsNullOrEmpty(transcription))
            .ToPropertyEx(this, x => x.HasTranscription)
            .DisposeWith(_subscriptions);
        // Fixed for the item's lifetime; it changes only when the list rebuilds its items.
        Observable.Return(canUseDetailedTemplate)
            .ToPropertyEx(this, x => x.CanUseDetailedTemplate)
            .DisposeWith(_subscriptions);
        GetViaWithHeardByStream(record, localizationService, contactResolver, isFamilyNameFirstStream)
            .ToPropertyEx(this, x => x.ViaWithHeardBy)
            .DisposeWith(_subscriptions);

        // The menus are built on first use; their activation ends with the item.
        _callMenuVm = new Lazy<CallMenuVm>(() =>
        {
            var menu = communicationMenuFactory.Create(CallContextCommunicationSource.Create(extensionsService,
                this.WhenAnyValue(x => x.Contact), this.WhenAnyValue(x => x.CallerId), this.WhenAnyValue(x => x.Name),
                myNumber).Replay(1).RefCount());
            menu.Activator.Activate().DisposeWith(_subscriptions);
            return menu;
        });
        _chatContextMenuVm = new Lazy<ChatContextMenuVm>(() =>
        {
            var menu = communicationMenuFactory.Create(ChatContextCommunicationSource.Create(
                this.WhenAnyValue(x => x.Contact), this.WhenAnyValue(x => x.CallerId), myNumber).Replay(1).RefCount());
            menu.Activator.Activate().DisposeWith(_subscriptions);
            return menu;
        });
    }

    public void Dispose() => _subscriptions.Dispose();

    private static string BuildReceivedAtWithDurationString(VoicemailRecord record,
        ILocalizationService localizationService)
    {
        return
            record.ReceivedAt.ToAdaptiveLocalDateTimeString()
            + ", "
            + record.Duration.FormatSecOrMin(localizationService);
    }

    private IObservable<string?> GetViaWithHeardByStream(VoicemailRecord record,
        ILocalizationService localizationService, IContactResolver contactResolver, IObservable<bool> isFamilyNameFirstStream)
    {
        return GetResolvedDisplayNameStream(record.GroupBox, isFamilyNameFirstStream, contactResolver)
            .CombineLatest(GetResolvedDisplayNameStream(record.HeardBy, isFamilyNameFirstStream, contactResolver),
                (viaDisplayName, heardByDisplayName) =>
                {
                    // Without a resolved via name the whole text is null, even if a heard-by name
                    // exists. Example: via "Sales" and heard by "Ann" give the localized via text
                    // plus " Sales", then " - " and the heard-by string formatted with "Ann".
                    if (viaDisplayName is null) return null;

                    var resultString =
                        localizationService.GetString("t_Via/Text") + " " + viaDisplayName;

                    if (heardByDisplayName is null) return resultString;

                    var heardByString = localizationService.GetString("t_HeardBy/Text", heardByDisplayName);
                    resultString += " - " + heardByString;

                    return resultString;
                });

    }

    private IObservable<string?> GetResolvedDisplayNameStream(string? number, IObservable<bool> isFamilyNameFirstStream,
        IContactResolver contactResolver)
    {
        // A missing number yields a single null, so the CombineLatest in GetViaWithHeardByStream
        // still produces a value.
        if (number is null) return Observable.Return<string?>(null);

        return contactResolver.ResolveNumber(ProfileGuid, number, false, true).CombineLatest(
            isFamilyNameFirstStream,
            (resolvedContact, isFamilyNameFirst) =>
            {
                // An unresolved number gives null, which the caller treats as an absent name.
                if (resolvedContact is null) return null;

                return resolvedContact.GetDisplayName(isFamilyNameFirst, false, true);
            });
    }

    /// <summary>
    /// Called by the list pipeline when a record changes in place. Id, FileName, ProfileGuid,
    /// ReceivedAt and ReceivedAtWithDuration keep their constructor values.
    /// </summary>
    public void Update(VoicemailRecord value)
    {
        CallerId = value.CallerId;
        IsNew = value.IsNew;
        Contact = value.Contact;
        Transcription = value.Transcription;
    }
}
