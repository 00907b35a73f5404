using _talraNo.Data.Chats;

namespace _talraNo.Data.Chats.UI;

/// <summary>
/// Arguments passed when navigating to the chat messages view.
/// </summary>
public record ChatMessagesPageArgs(string ProfileGuid, ChatId ChatId);
