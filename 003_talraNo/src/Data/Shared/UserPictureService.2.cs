/*
 * Builds reactive avatar states for extensions, contacts, chats and the active profile. Each state
 * carries a picture, initials and an optional status badge. Each public stream method assembles a
 * picture stream, an initials stream and a badge stream and merges them with CombineLatest.
 * Nothing is emitted until every input has produced at least once, and a new state follows any
 * later change. Image paths become bitmaps in the private static Create, and extension status
 * streams are moved onto the main scheduler. The extension class lets callers pass a ChatInfo or a
 * nullable Contact directly.
 */
using System;
using System.Reactive.Linq;
using _talraNo.Controls;
using _talraNo.Convertors;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using Contact = _talraNo.Data.Contacts.Contact;
using _talraNo.Data.Extensions;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using MyPhone.Notifications;
using ChatDestination = _talraNo.Data.Chats.Chats.ChatDestination;

namespace _talraNo.Data.Shared;

public static class UserPictureServiceExt
{
    public static IObservable<UserPictureState> GetForChat(this IUserPictureService service, ChatInfo chatInfo)
    {
        // Uses the chat's Guid as the profile guid for the destination lookup.
        return service.GetForChat(chatInfo.Guid, chatInfo.ChatDestination);
    }
    
    public static IObservable<UserPictureState> GetForContact(this IUserPictureService service, Contact? contact)
    {
        // A null contact yields a single Default state and completes instead of building any
        // streams.
        if (contact == null)
        {
            return Observable.Return(UserPictureState.Default);
        }

        return service.GetForContact(contact.ProfileGuid, contact);
    }
}

public class UserPictureService : IUserPictureService
{
    private readonly IAvatarsRepository avatarsRepository;
    private readonly IExtensionsService extensionsService;
    private readonly INameFormatService nameFormatService;
    private readonly IProfileRegistry profileRegistry;
    private readonly IMyPhoneManager myPhoneManager;
    private readonly ISchedulerProvider schedulerProvider;
    private readonly IChatService chatService;

    public UserPictureService(
        IAvatarsRepository avatarsRepository,
        IExtensionsService extensionsService,
        INameFormatService nameFormatService,
        IProfileRegistry profileRegistry,
        IMyPhoneManager myPhoneManager,
        ISchedulerProvider schedulerProvider,
        IChatService chatService
    )
    {
        this.avatarsRepository = avatarsRepository;
        this.extensionsService = extensionsService;
        this.nameFormatService = nameFormatService;
        this.profileRegistry = profileRegistry;
        this.myPhoneManager = myPhoneManager;
        this.schedulerProvider = schedulerProvider;
        this.chatService = chatService;
    }

    public IObservable<UserPictureState> Get(
        string profileGuid,
        string extensionNumber,
        IObservable<string> initialsStream,
        IObservable<Uri?> pictureUrlStream)
    {
        // SwitchMap drops the avatar lookup for the previous URL when a new URL arrives, so a late
        // result for an old URL cannot overwrite the current picture; DistinctUntilChanged stops
        // an identical path from producing a new state by itself.
        return pictureUrlStream
            .SwitchMap(pictureUrl => avatarsRepository.GetAvatar(profileGuid, pictureUrl))
            .DistinctUntilChanged()
            .CombineLatest(
                CreateExtStatusTypeStream(profileGuid, extensionNumber),
                initialsStream,
                (imagePath, extStatus, initials) => Create(imagePath, initials, extStatus)
            );
    }
    
    private IObservable<ExtensionStatusType?> CreateExtStatusTypeStream(string profileGuid, string extensionNumber)
    {
        // With no extension number there is nothing to track, so a single null status is emitted
        // and the result has no badge.
        if (extensionNumber.IsEmpty())
        {
            return Observable.Return<ExtensionStatusType?>(null);
        }

        // A null status maps to a null type; repeated types are dropped and delivery happens on
        // the main scheduler, where the combined state is built.
        return extensionsService.GetExtensionStatusStream(profileGuid, extensionNumber)
            .Select(extStatus => extStatus?.Type)
            .DistinctUntilChanged()
            .ObserveOn(schedulerProvider.Main);
    }


    public IObservable<UserPictureState> GetForExtension(
        string profileGuid,
        IObservable<Network.MyPhone.State.Extension> extensionStream)
    {
        // The whole extension is reduced to a status type, so any extension update that leaves the
        // type unchanged is filtered out.
        var extStatusTypeStream = extensionStream
            .Select(extensionsService.GetExtStatusType)
            .DistinctUntilChanged()
            .ObserveOn(schedulerProvider.Main);

        // The URL is deduplicated before SwitchMap so that extension updates that don't touch the
        // picture don't restart the avatar lookup; the second DistinctUntilChanged removes
        // repeated paths returned by the repository.
        var pictureStream = extensionStream
            .Select(extension => extension.PictureRelativeUrl)
            .DistinctUntilChanged()
            .SwitchMap(pictureUrl => avatarsRepository.GetAvatar(profileGuid, pictureUrl))
            .DistinctUntilChanged();

        // The name pair is deduplicated as a tuple, so initials are recomputed only when a name
        // changes or when the family-name-first preference emits.
        var initialsStream = extensionStream
            .Select(ext => (ext.FirstName, ext.LastName))
            .DistinctUntilChanged()
            .CombineLatest(nameFormatService.IsFamilyNameFirstStream, (fn, isFamilyNameFirst) =>
                Name.FormatInitials(isFamilyNameFirst, fn.FirstName, fn.LastName));

        // Each of the three derived streams subscribes to extensionStream separately, so a cold
        // source would be subscribed three times.
        return pictureStream
            .CombineLatest(initialsStream, extStatusTypeStream,
                (imagePath, initials, extStatus) => Create(imagePath, initials, extStatus)
            );
    }

    public IObservable<UserPictureState> GetForCurrentProfile()
    {
        var profileGuidStream = profileRegistry.GetActiveProfileStreamGuid();

        // SwitchMap unsubscribes from the previous profile's streams when the active profile
        // changes; a null guid, meaning no active profile, yields the Default state.
        return profileGuidStream
            .SwitchMap(profileGuid =>
            {
                if (profileGuid == null)
                {
                    return Observable.Return(UserPictureState.Default);
                }

                // With no connected session or no MyInfo, the names fall back to empty strings,
                // and initials are formatted from those.
                var initialsStream = myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
                    .SwitchMap(session => session != null
                        ? session.State.MyInfoStream.Select(myInfo => myInfo != null
                            ? (myInfo.FirstName, myInfo.LastName)
                            : (string.Empty, string.Empty))
                        : Observable.Return((string.Empty, string.Empty)))
                    .DistinctUntilChanged()
                    .CombineLatest(nameFormatService.IsFamilyNameFirstStream, (fn, isFamilyFirst) =>
                        Name.FormatInitials(isFamilyFirst, fn.Item1, fn.Item2)
                    );

                // The status argument is passed to Create directly, so a null value from the
                // status stream means no badge.
                return avatarsRepository.GetMyProfileAvatar(profileGuid)
                    .CombineLatest(initialsStream, extensionsService.GetMyExtensionStatusStream(profileGuid).ObserveOn(schedulerProvider.Main), (imagePath, initials, statusType) =>
                        Create(imagePath, initials, statusType)
                    );
            });
    }

    public UserPictureState Get(string? imageFilePath, string? initials)
    {
        // Synchronous variant with no status badge; the bitmap is loaded immediately on the
        // calling thread.
        return Create(imageFilePath, initials, null);
    }

    public IObservable<UserPictureState> GetForChat(string profileGuid, ChatDestination chatDestination)
    {
        // Extension destinations reuse the contact path, which can show a presence badge; group
        // chats get a fixed group picture; all other destinations show a provider badge instead of
        // a presence status.
        if (chatDestination.DestinationType == ChatDestination.ChatDestinationType.Extension)
        {
            if (chatDestination.Contact == null)
            {
                return Observable.Return(UserPictureState.Default);
            }
            return GetForContact(profileGuid, chatDestination.Contact);
        }
        
        if (chatDestination.DestinationType == ChatDestination.ChatDestinationType.Group)
        {
            return Observable.Return(UserPictureState.UserGroup);
        }
        
        IObservable<IDrawableSource?> avatarStream;
        IObservable<string> initialsStream;
        if (chatDestination.Contact != null)
        {
            avatarStream = avatarsRepository.GetAvatar(profileGuid, chatDestination.Contact.PictureUrl)
                .Select<string, IDrawableSource?>(imagePath =>
                {
                    // An empty path or a file that fails to decode gives a null avatar rather than
                    // an error.
                    if (imagePath.IsEmpty())
                    {
                        return null;
                    }

                    var drawable = PathToBitmapConverter.ToBitmap(imagePath);
                    if (drawable == null)
                    {
                        return null;
                    }
                        
                    return new IDrawableSource.Drawable(drawable);
                });

            initialsStream = nameFormatService.IsFamilyNameFirstStream
                .Select(isFamilyNameFirst => Name.FormatInitials(isFamilyNameFirst, chatDestination.Contact.FirstName, chatDestination.Contact.LastName));
        }
        else
        {
            // Without a contact, a generic person drawable with empty initials is shown, and the
            // provider badge is still attached.
            avatarStream = Observable.Return(UserPictureState.PersonDrawable);
            initialsStream = Observable.Return(string.Empty);
        }

        var providerStream = chatService.GetProviderImage(profileGuid, chatDestination.ChatProvider)
            .Select(drawable =>
            {
                // A null provider image leaves the state without a badge.
                if (drawable == null)
                {
                    return null;
                }
                    
                return new IStatusImageSource.ProviderImage(drawable);
            });

        return avatarStream
            .CombineLatest(initialsStream, providerStream, (avatar, initials, provider) =>
                new UserPictureState(avatar, initials, provider));
    }

    public IObservable<UserPictureState> GetForContact(string profileGuid, Contact? contact)
    {
        if (contact == null)
        {
            return Observable.Return(UserPictureState.Default);
        }

        var extensionNumber = string.Empty;
        // System number types get no presence badge: the extension number stays empty, so
        // CreateExtStatusTypeStream emits a single null.
        if (contact.ExtensionInfo != null && !contact.ExtensionInfo.NumberType.IsSystem())
        {
            extensionNumber = contact.ExtensionInfo.Extension;
        }
                
        return Create(profileGuid, extensionNumber, contact.FirstName, contact.LastName, contact.PictureUrl);
    }

    /// <summary>
    /// The names and URL are captured once, so later edits to the contact aren't seen; only changes
    /// to the name-order preference recompute the initials.
    /// </summary>
    private IObservable<UserPictureState> Create(
        string profileGuid,
        string extensionNumber,
        string firstName,
        string lastName,
        Uri? pictureUrl)
    {
        var pictureStream = avatarsRepository.GetAvatar(profileGuid, pictureUrl);

        var initialsStream = nameFormatService.IsFamilyNameFirstStream
            .Select(isFamilyNameFirst => Name.FormatInitials(isFamilyNameFirst, firstName, lastName));

        return pictureStream
            .CombineLatest(CreateExtStatusTypeStream(profileGuid, extensionNumber), initialsStream,
                (imagePath, extStatus, initials) => Create(imagePath, initials, extStatus)
            );
    }
    
    /// <summary>
    /// Example: a null or empty imagePath, or a bitmap decode that returns null, leaves drawable
    /// null; a null extStatus leaves the badge null. The initials pass through unchanged in every
    /// case.
    /// </summary>
    private static UserPictureState Create(string? imagePath, string? initials, ExtensionStatusType? extStatus)
    {
        IDrawableSource? drawable = null;
        if (!string.IsNullOrEmpty(imagePath))
        {
            var bitmap = PathToBitmapConverter.ToBitmap(imagePath);
            if (bitmap != null)
            {
                drawable = new IDrawableSource.Drawable(bitmap);
            }
        }

        IStatusImageSource? statusImageSource = null;
        if (extStatus != null)
        {
            statusImageSource = new IStatusImageSource.ExtStatus(extStatus.Value);
        }

        return new UserPictureState(drawable, initials, statusImageSource);
    }
}
