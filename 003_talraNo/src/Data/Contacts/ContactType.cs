namespace _talraNo.Data.Contacts;

/// <summary>
/// Defines the category type of a contact item.
/// </summary>
public enum ContactType
{
    /// <summary>
    /// An internal extension in the local domain.
    /// </summary>
    LocalExtension,
    
    /// <summary>
    /// An extension from a bridged remote domain.
    /// </summary>
    BridgetExtension,
    
    /// <summary>
    /// Personal contact saved locally.
    /// </summary>
    Personal,
    
    /// <summary>
    /// Department or organizational group.
    /// </summary>
    Department,
    
    /// <summary>
    /// Company-level contact.
    /// </summary>
    Company,
    
    /// <summary>
    /// External phone number or address.
    /// </summary>
    External,

    Crm,
}
