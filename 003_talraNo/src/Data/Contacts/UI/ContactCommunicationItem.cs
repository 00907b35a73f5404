namespace _talraNo.Data.Contacts.UI;

/// <summary>
/// Pairs one contact communication item with whether chat is available.
/// </summary>
public sealed record ContactCommunicationItem(CommunicationItem Item, bool HasChat);
