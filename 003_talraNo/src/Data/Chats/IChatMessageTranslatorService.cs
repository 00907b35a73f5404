using _talraNo.Data.Chats.Messages;

namespace _talraNo.Data.Chats;

public interface IChatMessageTranslatorService
{
    /// <summary>
    /// Builds display text for a chat message of the given type; parameter may be null.
    /// </summary>
    string TranslateMessage(MessageType messageType, string message, string? parameter);
}
