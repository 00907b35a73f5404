using _talraNo.Data.Contacts;

namespace _talraNo.Data.Chats.Chats;

/// <summary>
/// Whom a chat leads to: one extension, one outside party (through a provider), or a group.
/// </summary>
public record ChatDestination(ChatDestination.ChatDestinationType DestinationType, Contact? Contact,
    IChatProvider? ChatProvider, string? Number)
{
    public enum ChatDestinationType
    {
        Extension,
        External,
        Multiuser,
    }

    /// <summary>
    /// More than one other participant still in the chat makes a group; otherwise the other party
    /// (or, with none left, the first one that is not me) decides.
    /// </summary>
    public static ChatDestination Create(IReadOnlyList<ChatParticipant> participants)
    {
        var others = participants.Where(p => !p.IsMe && p.IsAgent).ToList();
        if (others.Count > 1)
            return new ChatDestination(ChatDestinationType.Multiuser, null, null, null);

        var other = others.FirstOrDefault() ?? participants.FirstOrDefault(p => !p.IsMe);
        if (other == null)
            return new ChatDestination(ChatDestinationType.Multiuser, null, null, null);

        return new ChatDestination(other.isExternal ? ChatDestinationType.External : ChatDestinationType.Extension,
            other.Contact, other.ChatProvider, other.Number);
    }
}
