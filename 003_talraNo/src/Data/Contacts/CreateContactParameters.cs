/*
 * Carries a Guid string, the contact and optional avatar bytes to CreateOrEditContact.
 */
namespace _talraNo.Data.Contacts;

public record CreateContactParameters(
    string Guid,
    Contact Contact,
    byte[]? AvatarBuffer);
