namespace _talraNo.Data.Contacts;

/// <summary>
/// Records compare arrays by reference, so equal avatar bytes in different arrays make unequal
/// parameters.
/// </summary>
public record CreateContactParameters(string Guid, Contact Contact, byte[] AvatarBuffer);
