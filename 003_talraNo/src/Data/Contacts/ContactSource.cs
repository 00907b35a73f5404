namespace _talraNo.Data.Contacts;

/// <summary>
/// Specifies the origin or source of a contact item.
/// </summary>
public enum ContactSource
{
    /// <summary>
    /// Contact stored on the phone system.
    /// </summary>
    Sollavex,
    
    /// <summary>
    /// Synchronized contact from external CRM.
    /// </summary>
    Crm,
    
    /// <summary>
    /// Synchronized contact from Microsoft 365.
    /// </summary>
    Office365,
    
    /// <summary>
    /// Contact saved on the local device.
    /// </summary>
    ThisDevice,
    
    /// <summary>
    /// Synchronized contact from Google.
    /// </summary>
    Google,
}
