namespace _talraNo.Data.Chats.UI;

public record NameChatPageReactiveArgs(string ProfileGuid);
