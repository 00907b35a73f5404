namespace _talraNo.Data.Contacts;

/// <summary>
/// Represents the creation status of a contact matching item.
/// </summary>
public enum ContactCreationStatus
{
    /// <summary>
    /// The contact was created successfully.
    /// </summary>
    Success,
    
    /// <summary>
    /// Contact creation failed.
    /// </summary>
    Failure,
    
    /// <summary>
    /// The contact creation is currently retrying.
    /// </summary>
    Retrying,
}
