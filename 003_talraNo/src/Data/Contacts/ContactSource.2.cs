namespace _talraNo.Data.Contacts;

/// <summary>
/// Where a contact record comes from, as opposed to ContactType, which describes what it is.
/// </summary>
public enum ContactSource
{
    Sollavex,
    Crm,
    Office365,
    ThisDevice
}
