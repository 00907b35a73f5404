/*
 * Models one address-book entry as an immutable record and builds it from three kinds of input: a
 * live extension's state, a MyPhone notification contact, or raw user-typed values. The conversion
 * paths fill `CommunicationItems` only with non-empty values and set `ExtensionInfo` only for
 * extension-backed entries. The instance methods derive display text and permissions from that
 * state. `CreateUniqueId` gives the string key whose presence makes `Exists` true.
 */
using System.Diagnostics.CodeAnalysis;
using _talraNo.Data.Dialer;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Util;
using MyPhone.Notifications;
using ContactType = MyPhone.Notifications.ContactType;

namespace _talraNo.Data.Contacts;

[SuppressMessage("ReSharper", "UseSymbolAlias")]
public sealed record Contact(
    string ProfileGuid,
    int Id,
    string UniqueId,
    string FirstName,
    string LastName,
    string Company,
    string Title,
    string Department,
    Uri? PictureUrl,
    Uri? CrmContactData,
    ContactSource ContactSource,
    Contacts.ContactType Type,
    ExtensionInfo? ExtensionInfo,
    ReadOnlyList<CommunicationItem> CommunicationItems,
    bool IsVoicemailEnabled) {

  /// <summary>
  /// Evaluated once at construction: a contact counts as existing only when it has a non-empty
  /// unique id, which the factory methods leave empty for entries not yet saved.
  /// </summary>
  public bool Exists { get; } = UniqueId.IsNotEmpty();

  public ReadOnlyList<CommunicationItem> GetSmsCommunicationItems() {
    // Only Mobile, Business, BusinessFax and Other items qualify, so Mobile2, Business2, Home,
    // Pager and Email entries never appear in the SMS list.
    return CommunicationItems.Where(item => item.Type switch {
      CommunicationType.Mobile or CommunicationType.Business or CommunicationType.BusinessFax or CommunicationType.Other => true,
      _ => false
    }).ToReadOnlyList();
  }

  /// <summary>
  /// The fallback order is full name, then the single non-empty name part, then company, then a
  /// number. For example, with no names, an empty company and `allowNumber` true, the result is the
  /// extension, else the first communication item's value, else an empty string.
  /// </summary>
  public string GetDisplayName(bool isFamilyNameFirst, bool allowNumber = false, bool allowCompany = true) {
    if (FirstName.IsEmpty() && LastName.IsEmpty()) {
      if (allowCompany && Company.IsNotEmpty()) {
        return Company;
      }
      if (allowNumber) {
        return ExtensionInfo?.Extension ?? CommunicationItems.ElementAtOrDefault(0)?.Value ?? string.Empty;
      }
      return string.Empty;
    }

    if (FirstName.IsEmpty() && LastName.IsNotEmpty()) return LastName;
    if (FirstName.IsNotEmpty() && LastName.IsEmpty()) return FirstName;

    // For system numbers whose first and last names are the same, the name is shown once rather
    // than repeated by the formatter.
    if (ExtensionInfo?.NumberType.IsSystem() == true && FirstName == LastName) {
      return LastName;
    }

    return Name.FormatName(isFamilyNameFirst, FirstName, LastName);
  }

  public string GetInitials(bool isFamilyNameFirst) {
    // Mirrors the system-number rule in `GetDisplayName`: such an entry gets one initial, the
    // first character of `FirstName`, or nothing when it is empty.
    if (ExtensionInfo?.NumberType.IsSystem() == true && FirstName == LastName) {
      return FirstName.IsEmpty() ? string.Empty : FirstName[..1];
    }
    
    string firstName = FirstName;
    // A nameless entry takes its initials from the company, passed in the first-name slot.
    if (firstName.IsEmpty() && LastName.IsEmpty()) {
      firstName = Company;
    }
    
    return Name.FormatInitials(isFamilyNameFirst, firstName, LastName);
  }

  public bool HasName(bool considerCompany = true) {
    return FirstName.IsNotEmpty() ||
           LastName.IsNotEmpty() ||
           considerCompany && Company.IsNotEmpty();
  }

  /// <summary>
  /// Entries backed by an extension, or imported from a source other than Sollavex, are read-only.
  /// Among the rest, personal entries are always editable, company entries only when the caller
  /// allows it, and every other type never.
  /// </summary>
  public bool CanModify(bool canModifyCompany) {
    if (ExtensionInfo is not null) return false;
    if (ContactSource != ContactSource.Sollavex) return false;

    return Type switch {
      ContactType.Company when canModifyCompany => true,
      ContactType.Personal => true,
      _ => false
    };
  }

  /// <summary>
  /// Both sides go through the same sanitizer, so formatting differences such as spacing do not
  /// prevent a match. Email items are skipped, and an input that sanitizes to nothing matches no
  /// item.
  /// </summary>
  public bool HasNumber(string number, INumberSanitizer numberSanitizer) {
    if (string.IsNullOrWhiteSpace(number)) return false;

    string sanitizedNumber = numberSanitizer.SanitizeNumber(number);
    if (sanitizedNumber.Length == 0) return false;

    foreach (CommunicationItem item in CommunicationItems) {
      if (item.Type != CommunicationType.Email &&
          numberSanitizer.SanitizeNumber(item.Value) == sanitizedNumber) return true;
    }
    return false;
  }

  /// <summary>
  /// Builds a dash-separated key from id, optional bridge number, the integer value of the type
  /// and, for unsaved entries with CRM data, the CRM URI. For example, id 15, bridge "77" and a
  /// type whose integer is 3 give "15-77-3", while id 0, no bridge and CRM "c" give "0-3-c".
  /// </summary>
  public static string CreateUniqueId(int id, string bridgeNumber, ContactType type, string crmUri) {
    return id == 0 && crmUri.IsNotEmpty()
        ? bridgeNumber.IsEmpty()
            ? $"{id}-{(int)type}-{crmUri}"
            : $"{id}-{bridgeNumber}-{(int)type}-{crmUri}"
        : bridgeNumber.IsEmpty()
            ? $"{id}-{(int)type}"
            : $"{id}-{bridgeNumber}-{(int)type}";
  }

  /// <summary>
  /// Passing the stored `originalContact` carries over its `Id` and `UniqueId`, so a rebuilt
  /// extension contact keeps its identity; without it they are 0 and empty.
  /// </summary>
  public static Contact CreateNewContact(Network.MyPhone.State.Extension ext, bool isMe, string guid, Contact originalContact = null) {
    string mobile;
    NumberType numberType;
    ContactType contactType;
    string currentTeamName;

    // An empty bridge number means a local extension. Otherwise the mobile number is reached
    // through the bridge prefix, e.g. prefix "9" and mobile "555" give "9555", and the first
    // bridge group's name stands in as the company.
    if (ext.BridgeInfo.BridgeNumber.IsEmpty()) {
      mobile = ext.MobileNumber;
      numberType = NumberType.Extension;
      contactType = ContactType.LocalExtension;
      currentTeamName = string.Empty;
    } else {
      mobile = ext.MobileNumber.IsEmpty() ? string.Empty : (ext.BridgeInfo.BridgePrefix + ext.MobileNumber);
      numberType = NumberType.ExternalLine;
      contactType = ContactType.BridgetExtension;
      currentTeamName = ext.BridgeInfo.Groups.ElementAtOrDefault(0)?.BridgeName ?? string.Empty;
    }

    var extNumberInfo = new ExtensionInfo(
        ext.UniqueId,
        isMe,
        numberType,
        ext.FullNumber,
        ext.BridgeInfo.BridgeNumber,
        ext.Number,
        ext.MobileNumber);

    // The extension's full number is always the first item, so `GetDisplayName` with `allowNumber`
    // falls back to it when there is no extension info.
    var commItems = new List<CommunicationItem> {
      new(CommunicationType.Extension, ext.FullNumber)
    };

    if (mobile.IsNotEmpty()) {
      commItems.Add(new(CommunicationType.Mobile, mobile));
    }

    if (ext.Email.IsNotEmpty()) {
      commItems.Add(new(CommunicationType.Email, ext.Email));
    }

    return new Contact(
      ProfileGuid: guid,
      Id: originalContact?.Id ?? 0,
      UniqueId: originalContact?.UniqueId ?? string.Empty,
      FirstName: ext.FirstName,
      LastName: ext.LastName,
      Company: currentTeamName,
      Title: string.Empty,
      Department: string.Empty,
      PictureUrl: ext.PictureRelativeUrl,
      CrmContactData: null,
      ContactSource: ContactSource.Sollavex,
      Type: contactType,
      ExtensionInfo: extNumberInfo,
      CommunicationItems: commItems.ToReadOnlyList(),
      IsVoicemailEnabled: ext.IsVoicemailEnabled);
  }

  /// <summary>
  /// The notification stores numbers in numbered `AddressNumberOrData` slots whose meaning depends
  /// on the contact type and on whether title and department are supported. A supplied `contactId`
  /// replaces the computed unique id.
  /// </summary>
  public static Contact Convert(
      MyPhone.Notifications.Contact myPhoneContact,
      string profileGuid,
      bool titleAndDepartmentSupport,
      bool useVoicemailAvailability,
      string myNumber,
      string? contactId = null) {
    var commItems = new List<CommunicationItem>();

    AddCommInfo(commItems, CommunicationType.Extension, myPhoneContact.ExtensionNumber);
    AddCommInfo(commItems, CommunicationType.Mobile, myPhoneContact.Number);
    AddCommInfo(commItems, CommunicationType.Email, myPhoneContact.AddressNumberOrData5);

    // Only phonebook and external contacts use slots 0–4 and 6–9 as extra numbers. Extension types
    // leave them out, because a bridge extension stores its bridge number, extension and full
    // extension in slots 9, 8 and 7.
    if (IsRegularContactLayout(myPhoneContact.ContactType)) {
      AddCommInfo(commItems, CommunicationType.Mobile2, myPhoneContact.AddressNumberOrData0);
      AddCommInfo(commItems, CommunicationType.Home, myPhoneContact.AddressNumberOrData1);
      AddCommInfo(commItems, CommunicationType.Business, myPhoneContact.AddressNumberOrData3);
      AddCommInfo(commItems, CommunicationType.Business2, myPhoneContact.AddressNumberOrData4);
      AddCommInfo(commItems, CommunicationType.Other, myPhoneContact.AddressNumberOrData6);
      AddCommInfo(commItems, CommunicationType.BusinessFax, myPhoneContact.AddressNumberOrData7);
      AddCommInfo(commItems, CommunicationType.Pager, myPhoneContact.AddressNumberOrData9);

      // When title and department are supported, slots 2 and 8 carry those two fields instead of
      // the Home2 and HomeFax numbers.
      if (!titleAndDepartmentSupport) {
        AddCommInfo(commItems, CommunicationType.Home2, myPhoneContact.AddressNumberOrData2);
        AddCommInfo(commItems, CommunicationType.HomeFax, myPhoneContact.AddressNumberOrData8);
      }
    }

    ExtensionInfo? extensionInfo = null;

    if (myPhoneContact.ContactType.IsExtension()) {
      string bridgeNumber = myPhoneContact.ContactType == MyPhone.Notifications.ContactType.BridgeExtension ?
          myPhoneContact.AddressNumberOrData9 :
          string.Empty;
      string extension = myPhoneContact.ContactType == MyPhone.Notifications.ContactType.BridgeExtension ?
          myPhoneContact.AddressNumberOrData8 :
          myPhoneContact.ExtensionNumber;
      string fullExtension = myPhoneContact.ContactType == MyPhone.Notifications.ContactType.BridgeExtension ?
          myPhoneContact.AddressNumberOrData7 :
          myPhoneContact.Number;
      var id = new UniqueExtensionId(bridgeNumber, myPhoneContact.Id);
      // Marks the entry as the current user's own extension by comparing its extension number with
      // `myNumber`.
      bool isLocalExtension = myPhoneContact.ExtensionNumber == myNumber;

      extensionInfo = new ExtensionInfo(
          id,
          isLocalExtension,
          myPhoneContact.DnType.ToNumberType(),
          myPhoneContact.ExtensionNumber,
          bridgeNumber,
          extension,
          fullExtension);
    }

    var contactType = myPhoneContact.ContactType.ToContactType();

    contactId ??= CreateUniqueId(myPhoneContact.Id, extensionInfo?.BridgeNumber ?? string.Empty, contactType, myPhoneContact.CrmContactData);

    string title = string.Empty;
    string department = string.Empty;

    if (titleAndDepartmentSupport && contactType != ContactType.BridgetExtension) {
      title = myPhoneContact.AddressNumberOrData2;
      department = myPhoneContact.AddressNumberOrData8;
    }

    return new Contact(
        ProfileGuid: profileGuid,
        Id: myPhoneContact.Id <= 0 ? 0 : myPhoneContact.Id,
        UniqueId: contactId,
        FirstName: myPhoneContact.FirstName.Trim(),
        LastName: myPhoneContact.LastName.Trim(),
        Company: myPhoneContact.Company.Trim(),
        Title: title,
        Department: department,
        PictureUrl: myPhoneContact.ContactImage.ToUri(UriKind.RelativeOrAbsolute),
        CrmContactData: myPhoneContact.CrmContactData.ToUri(UriKind.Absolute),
        ContactSource: Convert(myPhoneContact.AddedBy),
        Type: contactType,
        ExtensionInfo: extensionInfo,
        CommunicationItems: commItems.ToReadOnlyList(),
        IsVoicemailEnabled: !useVoicemailAvailability || myPhoneContact.VmailEnabled);
  }

  /// <summary>
  /// Contacts with no known origin are treated as Sollavex-owned. An enum value outside the four
  /// listed ones throws rather than being mapped silently.
  /// </summary>
  private static ContactSource Convert(ContactAddedByEnum addedBy) {
    return addedBy switch {
      ContactAddedByEnum.Unknown => ContactSource.Sollavex,
      ContactAddedByEnum.Crm => ContactSource.Crm,
      ContactAddedByEnum.Office365 => ContactSource.Office365,
      ContactAddedByEnum.Google => ContactSource.Google,
      _ => throw new ArgumentOutOfRangeException(nameof(addedBy), "Unknown value of ContactAddedByEnum")
    };
  }

  /// <summary>
  /// Empty strings are dropped so the list holds only real entries; `value` is expected to be
  /// non-null.
  /// </summary>
  private static void AddCommInfo(List<CommunicationItem> commItems, CommunicationType type, string value) {
    if (value.Length != 0) {
      commItems.Add(new(type, value));
    }
  }

  private static bool IsRegularContactLayout(MyPhone.Notifications.ContactType type) {
    return type is
        MyPhone.Notifications.ContactType.PersonalPhonebook or MyPhone.Notifications.ContactType.CompanyPhonebook or
        MyPhone.Notifications.ContactType.ExternalContact;
  }

  /// <summary>
  /// Produces a blank personal contact with no communication items.
  /// </summary>
  public static Contact CreateNewContact(string guid) {
    return CreateNewContact(guid, null, null, null);
  }

  /// <summary>
  /// Blank or whitespace-only inputs are ignored and the others are trimmed. The whole name goes
  /// into `FirstName`, and the zero id with an empty unique id leaves `Exists` false until the
  /// entry is saved.
  /// </summary>
  public static Contact CreateNewContact(string guid, string? number, string? name, string? email) {
    var commItems = new List<CommunicationItem>();
    if (!string.IsNullOrWhiteSpace(number)) {
      commItems.Add(new(CommunicationType.Mobile, number.Trim()));
    }
    if (!string.IsNullOrWhiteSpace(email)) {
      commItems.Add(new(CommunicationType.Email, email.Trim()));
    }

    return new Contact(
        ProfileGuid: guid,
        Id: 0,
        UniqueId: string.Empty,
        FirstName: name?.Trim() ?? string.Empty,
        LastName: string.Empty,
        Company: string.Empty,
        Title: string.Empty,
        Department: string.Empty,
        PictureUrl: null,
        CrmContactData: null,
        ContactSource: ContactSource.Sollavex,
        Type: ContactType.Personal,
        ExtensionInfo: null,
        CommunicationItems: commItems.ToReadOnlyList(),
        IsVoicemailEnabled: false);
  }
}
