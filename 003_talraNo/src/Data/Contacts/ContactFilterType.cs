namespace _talraNo.Data.Contacts;

/// <summary>
/// Defines the filter criteria used to query contact lists.
/// </summary>
public enum ContactFilterType
{
    /// <summary>
    /// All contacts across all domains.
    /// </summary>
    All,
    
    /// <summary>
    /// Contacts created locally by the user.
    /// </summary>
    Personal,
    
    /// <summary>
    /// Contacts synchronized from the corporate directory.
    /// </summary>
    Company,
    
    /// <summary>
    /// Contacts synchronized from the Google domain.
    /// </summary>
    Google,
    
    /// <summary>
    /// Contacts synchronized from an external CRM.
    /// </summary>
    SyncCrm,
    
    /// <summary>
    /// Contacts synchronized from Microsoft 365.
    /// </summary>
    Microsoft365,
    
    /// <summary>
    /// Contacts restricted to internal chat communications.
    /// </summary>
    ExtChat,
    
    /// <summary>
    /// Contacts restricted to SMS chat communications.
    /// </summary>
    SmsChat,
    
    /// <summary>
    /// Contacts enabled for chat transfers.
    /// </summary>
    ChatTransfer,
    
    /// <summary>
    /// Contacts enabled for queue chat transfers.
    /// </summary>
    ChatQueueTransfer,
    
    /// <summary>
    /// Contacts enabled for forwarding chat messages.
    /// </summary>
    ChatMessageForward,
    
    /// <summary>
    /// Contacts filtered to those with audio communication items.
    /// </summary>
    ConfAudio,
    
    /// <summary>
    /// Contacts filtered to those with email communication items.
    /// </summary>
    EmailsOnly,
}
