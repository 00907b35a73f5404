/*
 * Declares the sources of UserPictureState. The general Get combines profile, extension number, an
 * initials stream and a nullable picture URL stream. Other overloads take a contact, an extension
 * stream, a chat destination or the current profile. The synchronous Get builds one state from an
 * optional file path and initials.
 */
using _talraNo.Controls;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Storage;
using _talraNo.Logic;
using _talraNo.Data.Chats.Chats;
using _talraNo.Data.Contacts;

namespace _talraNo.Data.Shared;

public interface IUserPictureService
{
    IObservable<UserPictureState> Get(string profileGuid, string extensionNumber,
        IObservable<string> initialsStream, IObservable<Uri?> pictureUrlStream);

    IObservable<UserPictureState> GetForContact(string profileGuid, Contact contact);

    IObservable<UserPictureState> GetForExtension(string profileGuid, IObservable<Extension> extensionStream);

    IObservable<UserPictureState> GetForChat(string profileGuid, ChatDestination chatDestination);

    IObservable<UserPictureState> GetForCurrentProfile();

    UserPictureState Get(string? imageFilePath, string initials);
}
