/*
 * Reactive contract for looking up, paging, converting and editing a profile's contacts. GetPage
 * pages by offset and page size while GetSearchPage takes only a count, and both take
 * LookupOptions. Convert takes a MyPhone.Notifications contact, named with global:: to keep it
 * apart from the Contact it returns.
 */
using System.Collections.Immutable;
using System.Reactive;
using _talraNo.Data.Network.MyPhone;
using _talraNo.ViewModels.Contacts;
using MyPhone.Notifications;

namespace _talraNo.Data.Contacts;

public interface IContactService
{
    IObservable<Contact> GetExactMatch(string profileGuid, string number, bool crm = false, bool searchPersonal = true);
    IObservable<IImmutableList<Contact>> GetBatchExactMatch(string profileGuid, IEnumerable<string> numbers);
    IObservable<ImmutableList<Contact>> GetPage(string search, int offset, int pageSize,
                                                string profileGuid, LookupOptions options);
    IObservable<ImmutableList<Contact>>
        GetSearchPage(string searchText, int count, string profileGuid, LookupOptions options);
    IObservable<Contact> Convert(string profileGuid, global::MyPhone.Notifications.Contact myPhoneContact);
    string GetContactTypeLabel(Contact contact);
    IObservable<bool> CanModifyCompanyPhonebookStream(string profileGuid);
    /// <summary>
    /// A nullable bool, so this stream can emit null as well as true and false.
    /// </summary>
    IObservable<bool?> SupportTitleAndDepartmentStream(string profileGuid);

    IObservable<Unit> DeleteContact(string profileGuid, int contactId);

    IObservable<Contact> GetContactById(int id, ContactType contactType, string profileGuid);

    /// <summary>
    /// The picture bytes travel with the contact so both are saved in one call;
    /// UpdateContactPicture changes only the picture, by contact id.
    /// </summary>
    IObservable<Unit> CreateOrEditContact(string profileGuid, Contact contact,
                                          byte[] pictureBytesArray);
    
    IObservable<Unit> UpdateContactPicture(string profileGuid, int contactId, byte[] pictureBytesArray);
}
