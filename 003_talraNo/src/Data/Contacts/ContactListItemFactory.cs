/*
 * Builds ContactListItem objects. Each item gets the injected services, a number selector and two
 * streams scoped to the contact's profile: whether names are shown family-name-first, and whether
 * the company phonebook can be modified.
 */
using System;
using System.Reactive.Linq;
using _talraNo.Data.Extensions;
using _talraNo.Data.Shared;
using _talraNo.UI;

namespace _talraNo.Data.Contacts;

public class ContactListItemFactory
{
    private INameFormatService _nameFormat;
    private IUserPictureService _userPictures;
    private IContactService _contacts;
    private IExtensionsService _extensions;
    private CommunicationMenuFactory _communicationMenus;

    public ContactListItemFactory(INameFormatService _nameFormatService, IUserPictureService _userPictureService,
        IContactService _contactService, IExtensionsService extensionsService, CommunicationMenuFactory _communicationMenuFactory)
    {
        _nameFormat = _nameFormatService;
        _userPictures = _userPictureService;
        _contacts = _contactService;
        _extensions = extensionsService;
        _communicationMenus = _communicationMenuFactory;
    }

    public ContactListItem Create(Contact contact, Func<Contact, SelectedDisplayNumber> numberSelector, ISelectionTracker<ContactListItem> selectionTracker = null)
    {
        // Replay(1).RefCount() lets all of this item's subscribers share one upstream
        // subscription. Late subscribers get the last value, and the upstream is dropped when the
        // last subscriber leaves.
        var isFamilyFirstStream = _nameFormat.CreateIsFamilyFirstStream(contact.ProfileGuid).Replay(1).RefCount();
        var canModifyStream = _contacts.CanModifyCompanyPhonebookStream(contact.ProfileGuid).Replay(1).RefCount();

        return new ContactListItem(contact, selectionTracker, _extensions, _userPictures, canModifyStream, isFamilyFirstStream, numberSelector, _communicationMenus);
    }

    /// <summary>
    /// Same as the main overload, using ContactListItem.DefaultNumberSelector to pick the number.
    /// </summary>
    public ContactListItem Create(Contact contact, ISelectionTracker<ContactListItem> selectionTracker = null)
    {
        return Create(contact, ContactListItem.DefaultNumberSelector, selectionTracker);
    }
}
