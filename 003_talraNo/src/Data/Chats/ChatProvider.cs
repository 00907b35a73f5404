/*
 * Describes a chat service by type, name, number, bridge and images, and builds chat parties bound
 * to its bridge.
 */
using _talraNo.Data.Contacts;

namespace _talraNo.Data.Chats;

public record ChatProvider(ChatProviderType Type, string Name, string Number, string Bridge, string IconUrl, string LogoUrl)
{
    public ChatParty CreateChatParty(string externalNumber)
    {
        return new ChatParty(externalNumber, Bridge);
    }
}
