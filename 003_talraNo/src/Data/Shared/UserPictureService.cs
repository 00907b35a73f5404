/*
 * Produces observable avatar states for extensions, contacts, chats and the active profile. Each
 * state holds an image, initials and an optional status badge. Most methods build three streams
 * and join them with CombineLatest: an avatar file path from the avatars repository, initials
 * formatted by the family-name-first setting, and a status. Nothing is emitted until all three
 * streams have produced a value. Extension status streams are moved onto the main scheduler before
 * they are combined. Two private Create overloads turn each triple into a UserPictureState,
 * falling back to the default state or the person drawable when the image and initials are empty.
 */
using _talraNo.Controls;
using _talraNo.Data.Chats;
using _talraNo.Data.Chats.Chats;
using _talraNo.Data.Contacts;
using Contact = _talraNo.Data.Contacts.Contact;
using _talraNo.Data.Extensions;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Text;
using MyPhone.Notifications;
using Name = _talraNo.Data.Contacts.Name;

namespace _talraNo.Data.Shared;

/// <summary>
/// Pairs a picture state with the status message taken from the extension status. The message is
/// null whenever no status is known.
/// </summary>
public record struct UserPictureAndStatus
{
    public UserPictureState UserPicture { get; set; }
    public IExtensionStatusMessage StatusMessage { get; set; }

    public UserPictureAndStatus(UserPictureState UserPicture, IExtensionStatusMessage StatusMessage)
    {
        this.UserPicture = UserPicture;
        this.StatusMessage = StatusMessage;
    }

    public void Deconstruct(out UserPictureState UserPicture, out IExtensionStatusMessage StatusMessage)
    {
        UserPicture = this.UserPicture;
        StatusMessage = this.StatusMessage;
    }
}

public static class UserPictureServiceExt
{
    /// <summary>
    /// Passes the chat info's Guid in the profile guid position, together with its destination.
    /// </summary>
    public static IObservable<UserPictureState> GetForChat(this IUserPictureService service, ChatInfo chatInfo)
    {
        return service.GetForChat(chatInfo.Guid, chatInfo.ChatDestination);
    }

    /// <summary>
    /// A null contact yields a single default state. Otherwise status resolution is requested.
    /// </summary>
    public static IObservable<UserPictureState> GetForContact(this IUserPictureService service, Contact contact)
    {
        if (contact == null)
            return Observable.Return(UserPictureState.Default);

        return service.GetForContact(contact.ProfileGuid, contact, true);
    }

    public static IObservable<UserPictureState> GetForContact(this IUserPictureService service, Contact contact, bool resolveStatus)
    {
        if (contact == null)
            return Observable.Return(UserPictureState.Default);

        return service.GetForContact(contact.ProfileGuid, contact, resolveStatus);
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
    private readonly ILocalizationService localizationService;
    private readonly IChatService chatService;

    public UserPictureService(IAvatarsRepository avatarsRepository, IExtensionsService extensionsService,
        INameFormatService nameFormatService, IProfileRegistry profileRegistry, IMyPhoneManager myPhoneManager,
        ISchedulerProvider schedulerProvider, ILocalizationService localizationService, IChatService chatService)
    {
        this.avatarsRepository = avatarsRepository;
        this.extensionsService = extensionsService;
        this.nameFormatService = nameFormatService;
        this.profileRegistry = profileRegistry;
        this.myPhoneManager = myPhoneManager;
        this.schedulerProvider = schedulerProvider;
        this.localizationService = localizationService;
        this.chatService = chatService;
    }

    /// <summary>
    /// SwitchMap makes a new picture URL cancel the lookup still pending for the previous one, and
    /// DistinctUntilChanged drops repeated paths. An empty extension number gives a status stream
    /// of one null, so the result has no badge and a null message.
    /// </summary>
    public IObservable<UserPictureAndStatus> Get(string profileGuid, string extensionNumber,
        IObservable<string> initialsStream, IObservable<Uri> pictureUrlStream)
    {
        IObservable<string> imageStreamPath = pictureUrlStream.SwitchMap(pictureUrl =>
                avatarsRepository.GetAvatar(profileGuid, pictureUrl))
            .DistinctUntilChanged();
        IObservable<ExtensionStatus?> extStatus = extensionNumber.IsEmpty()
            ? Observable.Return<ExtensionStatus?>(null)
            : extensionsService.GetExtensionStatusStream(profileGuid, extensionNumber).ObserveOn(schedulerProvider.Main);

        // Emits only after the image, status and initials streams have each produced at least one
        // value, and again on every later change of any of them.
        return Observable.CombineLatest(imageStreamPath, extStatus, initialsStream,
            (imagePath, extStatus, initials) =>
                new UserPictureAndStatus(Create(imagePath, initials, extStatus), extStatus?.Message));
    }

    public IObservable<UserPictureState> GetForExtension(string profileGuid,
        IObservable<_talraNo.Data.Network.MyPhone.State.Extension> extensionStream)
    {
        // The status subscription is replaced on every extension emission, and identical
        // consecutive statuses are suppressed.
        IObservable<ExtensionStatus?> extStatus = extensionStream
            .SwitchMap(ext => extensionsService.GetExtensionStatusStream(profileGuid, ext, true)).DistinctUntilChanged()
            .ObserveOn(schedulerProvider.Main);

        // DistinctUntilChanged runs before SwitchMap, so the avatar lookup repeats only when the
        // relative URL changes, not on every extension update.
        IObservable<string> imageStreamPath = extensionStream.Select(extension => extension.PictureRelativeUrl)
            .DistinctUntilChanged()
            .SwitchMap(pictureUrl => avatarsRepository.GetAvatar(profileGuid, pictureUrl)).DistinctUntilChanged();

        // Initials are recomputed only when the name pair or the name-order setting changes.
        IObservable<string> initials = extensionStream.Select(ext => (ext.FirstName, ext.LastName))
            .DistinctUntilChanged()
            .CombineLatest(nameFormatService.IsFamilyNameFirstStream, (fn, isFamilyNameFirst) =>
            {
                (string firstName, string lastName) = fn;
                return Name.FormatInitials(isFamilyNameFirst, firstName, lastName);
            });

        return Observable.CombineLatest(imageStreamPath, initials, extStatus, Create);
    }

    public IObservable<UserPictureState> GetForCurrentProfile(bool showState)
    {
        // Switching the active profile drops the streams of the previous profile. A null guid
        // yields one default state.
        return profileRegistry.GetActiveProfileGuidStream().SwitchMap(profileGuid =>
        {
            if (profileGuid == null)
                return Observable.Return(UserPictureState.Default);

            // Without a connected session, or with null MyInfo, empty first and last names are
            // formatted.
            IObservable<string> initials = myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
                .SwitchMap(session => session == null ? Observable.Return((string.Empty, string.Empty)) : 
                    session.State.MyInfoStream.Select(myInfo => myInfo is not null ? (myInfo.FirstName, myInfo.LastName) : (string.Empty, string.Empty))
                )
                .DistinctUntilChanged()
                .CombineLatest(nameFormatService.IsFamilyNameFirstStream,
                    (fn, isFamilyFirst) =>
                    {
                        (string firstName, string lastName) = fn;
                        return Name.FormatInitials(isFamilyFirst, firstName, lastName);
                    });

            // With showState false the status is a single null, so no badge is shown.
            IObservable<ExtensionStatus?> extStatus = showState switch
            {
                false => Observable.Return<ExtensionStatus?>(null),
                true => extensionsService.GetMyExtensionStatusStream(profileGuid).DistinctUntilChanged()
                    .ObserveOn(schedulerProvider.Main)
            };
            return Observable.CombineLatest(avatarsRepository.GetMyProfileAvatar(profileGuid),
                initials,
                extStatus,
                (imagePath, initials, status) => Create(imagePath, initials, status));
        });
    }

    public UserPictureState Get(string imageFilePath, string initials)
    {
        return Create(imageFilePath, initials, null);
    }

    /// <summary>
    /// Extension destinations go through the contact path with status, and multiuser destinations
    /// get a fixed group icon. All other types use the chat provider's image as the status badge.
    /// </summary>
    public IObservable<UserPictureState> GetForChat(string profileGuid, ChatDestination chatDestination)
    {
        if (chatDestination.DestinationType == ChatDestination.ChatDestinationType.Extension)
        {
            if (chatDestination.Contact == null)
                return Observable.Return(UserPictureState.Default);

            return GetForContact(profileGuid, chatDestination.Contact, true);
        }

        if (chatDestination.DestinationType == ChatDestination.ChatDestinationType.Multiuser)
        {
            // A group chat never queries any stream, so its icon carries only the localized
            // description.
            UserPictureState groupIcon = UserPictureState.CreateUserGroup(localizationService.GetString("t_GroupChatDescription/Text"));
            return Observable.Return(groupIcon);
        }
        
        IObservable<IDrawableSource?> contactPic;

        IObservable<string> initialText;
        if (chatDestination.Contact is not null)
        {
            // An empty avatar path becomes null, so the drawable-based Create can fall back to the
            // person drawable or the initials.
            contactPic = avatarsRepository.GetAvatar(profileGuid, chatDestination.Contact.PictureUrl).Select(imagePath =>
                imagePath.IsEmpty() ? null : (IDrawableSource)new IDrawableSource.FilePath(imagePath));

            initialText = nameFormatService.IsFamilyNameFirstStream.Select(isFamilyNameFirst =>
                Name.FormatInitials(isFamilyNameFirst, chatDestination.Contact.FirstName,
                    chatDestination.Contact.LastName));
        }
        else
        {
            // When there is no contact, the person drawable is shown with empty initials.
            contactPic = Observable.Return<IDrawableSource?>(UserPictureState.PersonDrawable);
            initialText = Observable.Return(string.Empty);
        }

        // A missing provider image becomes a null status, so no badge is shown.
        var resultStatus = chatService.GetProviderImage(profileGuid, chatDestination.ChatProvider)
            .Select(drawable =>
            {
                if (drawable is null)
                    return null;

                return new IStatusImageSource.ProviderImage(drawable);
            });
        
        // Binds to the Create overload that takes a drawable and a status image source.
        return Observable.CombineLatest(contactPic, initialText, resultStatus, Create);
    }

    /// <summary>
    /// The extension number is filled only when status is requested, extension info exists and its
    /// number type is not a system one. Otherwise an empty number is passed on.
    /// </summary>
    public IObservable<UserPictureState> GetForContact(string profileGuid, Contact contact, bool resolveStatus)
    {
        if (contact == null)
            return Observable.Return(UserPictureState.Default);

        string extension = string.Empty;

        if (resolveStatus && contact.ExtensionInfo != null && !contact.ExtensionInfo.NumberType.IsSystem())
            extension = contact.ExtensionInfo.Extension;

        return Create(profileGuid, extension, contact.FirstName, contact.LastName, contact.Company, contact.PictureUrl);
    }

    IObservable<UserPictureState> Create(string profileGuid, string extensionNumber, string firstName,
        string lastName, string company, Uri pictureUrl)
    {
        var imageStreamPath = avatarsRepository.GetAvatar(profileGuid, pictureUrl);
        // When the formatted initials are empty, the first character of the company is used
        // instead. For example, empty names with company "Zeta Ltd" give "Z".
        var initials = nameFormatService.IsFamilyNameFirstStream
            .Select(isFamilyNameFirst => Name.FormatInitials(isFamilyNameFirst, firstName, lastName))
            .Select(initials =>
                string.IsNullOrEmpty(initials) ?
                    !string.IsNullOrEmpty(company) ?
                        company.Substring(0,1) : initials : initials);

        // Unlike Get, this path subscribes to the status stream even when the extension number is
        // empty.
        IObservable<ExtensionStatus?> extStatus = extensionsService.GetExtensionStatusStream(profileGuid, extensionNumber).
            DistinctUntilChanged().ObserveOn(schedulerProvider.Main);

        return Observable.CombineLatest(imageStreamPath, extStatus, initials,
            (imagePath, extStatus, initials) => Create(imagePath, initials, extStatus));
    }

    /// <summary>
    /// A null status produces no badge, and a null or empty path produces no image source.
    /// </summary>
    private static UserPictureState Create(string imagePath, string initials, ExtensionStatus? extStatus)
    {
        IStatusImageSource? extStatusImage = null;
        if (extStatus is ExtensionStatus extStatusValue)
        {
            extStatusImage = new IStatusImageSource.ExtStatus(extStatusValue);
        }
        
        IDrawableSource? imageSrc = null;

        if (!string.IsNullOrEmpty(imagePath))
        {
            imageSrc = new IDrawableSource.FilePath(imagePath);
        }

        return Create(imageSrc, initials, extStatusImage);
    }
    /// <summary>
    /// If image, initials and status are all empty, the result is Default. If only a status exists,
    /// the person drawable is shown under it. In every other case the values pass through
    /// unchanged, so the image may be null when initials are present.
    /// </summary>
    private static UserPictureState Create(IDrawableSource? imageSrc, string initials,
        IStatusImageSource? statusImage)
    {
        if (imageSrc is null && string.IsNullOrEmpty(initials) && statusImage is null)
        {
            return UserPictureState.Default;
        }

        if (imageSrc is null && string.IsNullOrEmpty(initials) && statusImage is not null)
        {
            return new UserPictureState(UserPictureState.PersonDrawable, initials, statusImage);
        }

        return new UserPictureState(imageSrc, initials, statusImage);
    }
}
