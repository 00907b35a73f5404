/*
 * A reactive view model for one voicemail: it copies a record's fields into properties and derives
 * a display name and a user picture from the contact, the caller id and the family-name-first
 * setting. Setting Contact or CallerId, directly or through Update, re-runs both derived
 * pipelines. Each new display name is split into a contact part or a remote-caller part, which
 * picks the naming and the picture source. Call and chat menus follow the Contact property, and
 * Dispose ends the subscriptions that feed the derived properties.
 */
using System.Collections.Immutable;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Controls;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Voicemail;

public sealed class VoicemailListItem : ReactiveObject, IDisposable
{
    private readonly CompositeDisposable _subscriptions = new();
    private readonly InstanceCounter<VoicemailListItem> _instanceCounter = new();
    private readonly string _userPictureKey;

    public VoicemailListItem(VoicemailRecord record, IProfileContactManager profileContactManager,
        IContactMenuFactory contactMenuFactory, IChatContextMenuFactory chatMenuFactory,
        ILocalizationService localizationService, IProfileThumbnailManager thumbnailManager,
        ImScheduler imScheduler, AppSettings appSettings, IUserPictureStorage userPictureStorage)
    {
        Id = record.Id;
        FileName = record.FileName;
        ProfileGuid = record.ProfileGuid;
        _userPictureKey = UserPictureKeyGenerator.GenerateUserPictureKey(ProfileGuid);

        CallerId = record.CallerId;
        ReceivedAt = record.ReceivedAt;
        Duration = record.Duration;
        IsNew = record.IsNew;
        Contact = record.Contact;
        Transcription = record.Transcription;

        CallMenuVm = contactMenuFactory.CreateCallMenu(record.ProfileGuid,
            this.WhenAnyValue(x => x.Contact));
        ChatContextMenuVm = chatMenuFactory.Create(record.ProfileGuid,
            this.WhenAnyValue(x => x.Contact));

        this.WhenAnyValue(x => x.Contact,
            x => x.CallerId,
            appSettings.IsFamilyNameFirstChanged,
            (contact, callerId, isFamilyNameFirst) =>
               DidNumberTools.GetDisplayName(localizationService, record.CallerId, record.CallerName, contact, isFamilyNameFirst))
            .StartWith(imScheduler.ImmediateScheduler, Contact == null ? CallerId : Contact.FullName)
            .Select(x => x == CallerId ? string.Empty : x)
            .Select(x => ApplyNamesQualifier(x,
            contactName => new QualifiedString(record.CallerId, contactName),
            name => new QualifiedString(record.CallerId, GetCallerName(localizationService, record.CallerId, record.CallerName, name))))
            .ToPropertyEx(this, x => x.Name)
            .DisposeWith(_subscriptions);

        // For each display name, two picture streams are built: the stored picture for the contact
        // or remote branch, and the thumbnail monitor for the caller id.
        this.WhenAnyValue(x => x.Contact,
            x => x.CallerId,
            appSettings.IsFamilyNameFirstChanged,
            (contact, callerId, isFamilyNameFirst) =>
                DidNumberTools.GetDisplayName(localizationService, record.CallerId, record.CallerName, contact, isFamilyNameFirst))
            .Select(x => new[]
        {
            ApplyNamesQualifier(x,
                contactName => userPictureStorage
                    .GetUserPictureStream(record.ProfileGuid, Contact?.EncId, Contact?.Thumbnail,
                        contactName, CancellationToken.None),
                remoteName => userPictureStorage
                    .GetUserPictureStream(record.ProfileGuid, record.CallerId, ToArray(record.CallerPicture),
                        GetCallerName(localizationService, record.CallerId, record.CallerName, remoteName), CancellationToken.None)),
            thumbnailManager.MonitorThumbnail(record.ProfileGuid, record.CallerId)
        })
            .Select(x => Observable
                .CombineLatest(x))
            .Switch()
            .Select(pictureStreams => pictureStreams.FirstOrDefault(picture => picture.Stream != default)
                ?? new(default, default, default))
            .StartWith(new UserPictureState(default, default, default))
            .ToPropertyEx(this, x => x.UserPicture)
            .DisposeWith(_subscriptions);
    }

    /// <summary>
    /// Splits on NamesSplitter and throws when there are more than two parts. Two parts go to the
    /// contact branch with the first part. One part goes to the remote branch with that part.
    /// </summary>
    private static T ApplyNamesQualifier<T>(string qualifiedDidNumber, Func<string, T> contactNameQualifier,
        Func<string, T> remoteNameQualifier)
    {
        var splitQualifiedNumber = qualifiedDidNumber.Split(CommonUtils.NamesSplitter);
        ArgumentOutOfRangeException.ThrowIfGreaterThan(splitQualifiedNumber.Length, 2, nameof(qualifiedDidNumber));
        var count = splitQualifiedNumber.Length;
        var v1 = splitQualifiedNumber.ElementAtOrDefault(0);
        var v2 = splitQualifiedNumber.ElementAtOrDefault(1);
        return count switch
        {
            > 1 => contactNameQualifier(v1 ?? string.Empty),
            _ => remoteNameQualifier(v1 ?? string.Empty)
        };
    }

    private static string GetCallerName(ILocalizationService localizationService, string number, string? callerName,
        string remoteName)
    {
        // With no caller name and a remote name equal to the number, the result is the localized
        // unknown-caller text; for example, number "100" with remote name "100" yields that text,
        // and remote name "Ann" yields "Ann".
        return callerName == default && remoteName == number
            ? localizationService["Unknown_caller"]
            : remoteName;
    }

    /// <summary>
    /// Null stays null, so a record with no caller picture passes no bytes to the picture storage.
    /// </summary>
    private static byte[]? ToArray(ImmutableList<byte>? thumbnail) => thumbnail?.ToArray();

    public int Id { get; }
    public string FileName { get; }
    public string ProfileGuid { get; }

    [Reactive]
    public Contact? Contact { get; set; }

    [ObservableAsProperty]
    public string Name { get; }

    [ObservableAsProperty]
    public UserPictureState UserPicture { get; } = null!;

    [ObservableAsProperty]
    public VMailFileState DownloadedFileState { get; }

    [Reactive]
    public string CallerId { get; set; }

    [Reactive]
    public string ReceivedAt { get; set; }

    [Reactive]
    public string Duration { get; set; }

    [Reactive]
    public bool IsNew { get; set; }

    [Reactive]
    public string? Transcription { get; set; }

    public int Key => Id;

    public CallMenuVm CallMenuVm { get; }

    public ChatContextMenuVm ChatContextMenuVm { get; }

    public void Dispose() => _subscriptions.Dispose();

    /// <summary>
    /// Each assignment raises a change notification. New Contact or CallerId values rebuild Name
    /// and UserPicture, and a new Contact also reaches both menus.
    /// </summary>
    public void Update(VoicemailRecord value)
    {
        CallerId = value.CallerId;
        ReceivedAt = value.ReceivedAt;
        Duration = value.Duration;
        IsNew = value.IsNew;
        Contact = value.Contact;
        Transcription = value.Transcription;
    }
}
