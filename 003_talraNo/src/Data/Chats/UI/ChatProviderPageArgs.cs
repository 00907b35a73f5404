namespace _talraNo.Data.Chats.UI;

/// <summary>
/// Arguments used when navigating to the chat page.
/// </summary>
public record ChatProviderPageArgs(string ProfileGuid, string Number);
