namespace _talraNo.Data.Contacts.UI;

/// <summary>
/// Carries the contact to prefill together with the call ID it belongs to.
/// </summary>
public record CompactAddContactPageArgs(Contact Contact, string CallId);
