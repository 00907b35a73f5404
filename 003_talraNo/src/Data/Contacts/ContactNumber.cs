/*
 * Turns one Contact into flat, immutable ContactNumber records for display and dialing. ToItems
 * makes one record per regular number and can add a voicemail copy of business numbers.
 * ToExtensionItems takes only business numbers of contacts that have a non-empty extension, and
 * names each record after the contact or, failing that, the extension. Both methods share the same
 * profile, name, picture and locality rules, and derived records are built with "with" expressions
 * so the originals stay unchanged.
 */
using System.Linq;
using _talraNo.Data.Util;

namespace _talraNo.Data.Contacts;

/// <summary>
/// VmCode is set only on voicemail copies made by ToItems. ExtensionNumber is an empty string when
/// the contact has no extension info.
/// </summary>
public record ContactNumber(string ProfileGuid, string Name, string Initials, string Number, Uri? PictureUri,
    ContactNumberKey Key, CommunicationType CommunicationType, string ExtensionNumber, NumberType? ExtensionType,
    bool IsLocal, bool IsVMail, string? VmCode = null)
{
    public static IEnumerable<ContactNumber> ToItems(string profileGuid, Contact contact, bool isFamilyNameFirst,
        bool includeVoicemails, string voicemailCode)
    {
        var displayName = contact.GetDisplayName(isFamilyNameFirst);
        var initials = contact.GetInitials(isFamilyNameFirst);
        // Numbers whose type is not regular are skipped. IsLocal is true only for Office 365 and
        // this-device contacts.
        return contact.CommunicationItems.Where(ci => ci.Type.IsRegularNumber())
            .SelectMany<CommunicationItem, ContactNumber>(ci =>
            {
                var entry = new ContactNumber(
                    profileGuid,
                    displayName,
                    initials,
                    ci.Value,
                    contact.PictureUrl,
                    new ContactNumberKey(contact.UniqueId, ci.Value, ci.Type),
                    ci.Type,
                    contact.ExtensionInfo?.Extension ?? string.Empty,
                    contact.ExtensionInfo?.NumberType,
                    contact.ContactSource is ContactSource.Office365 or ContactSource.ThisDevice,
                    false
                );

                // A voicemail copy is added only when the caller asks for one, the contact has
                // voicemail enabled and the number is Business. The copy differs only in
                // Key.IsVoicemail, IsVMail and VmCode, so its key stays distinct from the plain
                // entry. For example, a voicemail-enabled contact with one business and one mobile
                // number yields three records.
                if (includeVoicemails && contact.IsVoicemailEnabled && ci.Type == CommunicationType.Business)
                    return [
                        entry,
                        entry with
                        {
                            Key = entry.Key with { IsVoicemail = true }, IsVMail = true, VmCode = voicemailCode
                        }
                    ];
                return [entry];
            });
    }

    /// <summary>
    /// Unlike ToItems, this does not check IsRegularNumber and never adds voicemail copies. The
    /// null-forgiving ExtensionInfo access relies on the IsExtension filter, which has already
    /// required ExtensionInfo to be non-null.
    /// </summary>
    public static IEnumerable<ContactNumber> ToExtensionItems(string profileGuid, Contact contact, bool isFamilyNameFirst)
    {
        var displayName = contact.GetDisplayName(isFamilyNameFirst);
        var initials = contact.GetInitials(isFamilyNameFirst);
        return contact.CommunicationItems
            .Where(
                communicationItem => IsExtension(communicationItem, contact))
            .Select(communicationItem => new ContactNumber(
                    profileGuid,
                    GetExtensionDisplayName(contact, isFamilyNameFirst),
                    initials,
                    communicationItem.Value,
                    contact.PictureUrl,
                    new ContactNumberKey(contact.UniqueId, communicationItem.Value, communicationItem.Type),
                    communicationItem.Type,
                    contact.ExtensionInfo!.Extension,
                    contact.ExtensionInfo.NumberType,
                    contact.ContactSource is ContactSource.Office365 or ContactSource.ThisDevice,
                    false
                )
            );
    }

    /// <summary>
    /// Returns the display name unless it is null or empty, in which case it returns the extension
    /// string. This needs ExtensionInfo to be non-null, which IsExtension ensures before the method
    /// is reached.
    /// </summary>
    private static string GetExtensionDisplayName(Contact contact, bool isFamilyNameFirst)
    {
        var contactName = contact.GetDisplayName(isFamilyNameFirst);
        if (!contactName.IsNullOrEmpty()) return contactName;

        return contact.ExtensionInfo!.Extension;
    }

    private static bool IsExtension(CommunicationItem communicationItem, Contact contact)
    {
        return communicationItem.Type == CommunicationType.Business && contact.ExtensionInfo != null &&
               !contact.ExtensionInfo.Extension.IsNullOrEmpty();
    }
}
