/*
 * Builds a ContactListItem for one contact, handing it that profile's name-order and
 * phonebook-permission streams along with the shared picture service and menu factory.
 */
using System.Reactive.Linq;
using _talraNo.Data.Shared;
using _talraNo.UI;
using ReactiveUI;

namespace _talraNo.Data.Contacts;

public class ContactListItemFactory(
    INameFormatService _nameFormatService,
    IUserPictureService _userPictureService,
    IContactService _contactService,
    CommunicationMenuFactory _communicationMenuFactory
)
{
    public ContactListItem Create(Contact contact, ISelectionTracker<ContactListItem>? selectionTracker = null)
    {
        // Replay(1).RefCount() gives every subscriber inside the item one shared upstream
        // subscription, and each new subscriber gets the latest value at once.
        var nameFirst = _nameFormatService.CreateIsFamilyFirstStream(contact.ProfileGuid)
            .Replay(1)
            .RefCount();
        var canModifyCompanyPhonebook = _contactService.CanModifyCompanyPhonebookStream(contact.ProfileGuid)
            .Replay(1)
            .RefCount();
        return new ContactListItem(contact, selectionTracker, _userPictureService, canModifyCompanyPhonebook, nameFirst, _communicationMenuFactory);
    }
}
