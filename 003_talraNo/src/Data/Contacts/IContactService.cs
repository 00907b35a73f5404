/*
 * Declares the contact service contract keyed by profile guid: exact and batch number matching,
 * paged and search lookups, conversion of MyPhone contacts into local ones, permission and
 * capability streams, and edit, delete, picture and blocking operations. Every member returns an
 * IObservable, so results and completion arrive asynchronously.
 */
using System.Collections.Immutable;
using System.Reactive;
using Serilog;
using MyPhone.Notifications;

namespace _talraNo.Data.Contacts;

public interface IContactService {
    /// <summary>
    /// Positional record nested in the interface, referred to as IContactService.Options; its
    /// values are fixed once constructed.
    /// </summary>
    public record Options(
        bool IncludeRegularExtensions,
        int? SystemExtensionsMask,
        bool SearchAtBridgedServers,
        bool SearchPersonal,
        bool SearchCompany,
        bool Source3CX,
        bool SourceSyncCrm,
        bool SourceMicrosof365,
        bool IsFamilyNameFirst);

    /// <summary>
    /// By default, CRM is not searched and the personal phonebook is.
    /// </summary>
    IObservable<Contact> GetExactMatch(
        string profileGuid,
        string number,
        bool crm = false,
        bool searchPersonal = true);

    IObservable<IImmutableList<Contact>> GetBatchExactMatch(
        string profileGuid,
        IEnumerable<string> numbers);

    /// <summary>
    /// Pages by explicit offset and page size, while GetSearchPage takes only a result count and a
    /// logger from the caller.
    /// </summary>
    IObservable<ImmutableList<Contact>> GetPage(
        string profileGuid,
        string search,
        int offset,
        int pageSize,
        ContactsSortOrder sortOrder,
        LookupOptions options);

    IObservable<ImmutableList<Contact>> GetSearchPage(
        string profileGuid,
        string searchText,
        int count,
        ContactsSortOrder sortOrder,
        LookupOptions options,
        ILogger logger);

    IObservable<Contact> Convert(
        string profileGuid,
        MyPhone.Notifications.Contact myPhoneContact);

    /// <summary>
    /// Same conversion as the overload above, with an extra contact id string supplied by the
    /// caller.
    /// </summary>
    IObservable<Contact> Convert(
        string profileGuid,
        MyPhone.Notifications.Contact myPhoneContact,
        string contactId);

    IObservable<ImmutableList<Contact>> ConvertMany(
        string profileGuid,
        IEnumerable<MyPhone.Notifications.Contact> myPhoneContact);

    IObservable<string> GetContactTypeLabel(Contact contact);
    IObservable<ContactCreationPermissions> GetContactCreationPermissionsStream(string guid);
    IObservable<bool> CanModifyCompanyPhonebookStream(string profileGuid);
    IObservable<bool?> SupportTitleAndDepartmentStream(string profileGuid);
    /// <summary>
    /// Unit carries no data; the observable only signals that the operation finished or failed.
    /// </summary>
    IObservable<Unit> DeleteContact(string profileGuid, int contactId);
    IObservable<Contact> GetContactById(int id, ContactType contactType, string profileGuid);
    IObservable<ContactCreationResult> CreateOrEditContact(CreateContactParameters contactParameters);
    IObservable<Unit> UpdateContactPicture(string profileGuid, int contactId, byte[] pictureBytesArray);
    IObservable<Contact> ContactUpdateStream(Contact contact, bool fetchOnStart);
    IObservable<Unit> BlockNumber(string profileGuid, string number, string description);
}
