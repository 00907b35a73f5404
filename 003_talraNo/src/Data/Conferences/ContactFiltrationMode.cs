namespace _talraNo.Data.Conferences;

/// <summary>
/// Defines modes for filtering contacts by allowed communication methods.
/// </summary>
public enum ContactFiltrationMode
{
    /// <summary>
    /// Both numbers and email addresses are allowed.
    /// </summary>
    NumbersOrEmails,
    
    /// <summary>
    /// Only email addresses are allowed.
    /// </summary>
    EmailsOnly,
    
    /// <summary>
    /// Only phone numbers are allowed.
    /// </summary>
    NumbersOnly,
}
