using _talraNo.Controls;
using _talraNo.Data.Chats.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Network.MyPhone.State;

namespace _talraNo.Data.Shared;

public interface IUserPictureService
{
    /// <summary>
    /// Combines an initials stream with a picture URL stream whose values may be null.
    /// </summary>
    IObservable<UserPictureAndStatus> Get(string profileGuid,
        string extensionNumber,
        IObservable<string> initialsStream,
        IObservable<Uri?> pictureUrlStream);

    /// Create user picture state stream for a contact
    IObservable<UserPictureState> GetForContact(string profileGuid, Contact contact, bool resolveStatus = true);

    /// Create user picture state stream for an extension
    IObservable<UserPictureState> GetForExtension(string profileGuid, IObservable<Extension> extensionStream);

    /// Create user picture state stream for chat destination
    IObservable<UserPictureState> GetForChat(string profileGuid, ChatDestination chatDestination);

    /// <summary>
    /// showState decides whether the picture state includes a status for the current profile.
    /// </summary>
    IObservable<UserPictureState> GetForCurrentProfile(bool showState);

    /// Create user picture state without real state
    UserPictureState Get(string? imageFilePath, string initials);
}
