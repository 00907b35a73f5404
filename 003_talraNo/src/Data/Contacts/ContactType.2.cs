namespace _talraNo.Data.Contacts;

/// <summary>
/// Splits extensions into local and bridged ones, apart from phonebook entries.
/// </summary>
public enum ContactType
{
    LocalExtension,
    BridgetExtension,
    Personal,
    Company,
    Crm,
    External
}
