/*
 * Carries profile, chat and preselected contacts into participant selection.
 */
using _talraNo.Data.Contacts;
using System.Collections.Immutable;

namespace _talraNo.Data.Chats.UI
{
    public record ChatSelectParticipantsArgs(string ProfileGuid, ChatId ChatId, ImmutableArray<Contact> PreselectedContacts);
}
