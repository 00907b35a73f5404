/*
 * Immutable record bundling a profile identifier, a chat id and contacts chosen beforehand.
 */
using _talraNo.Data.Contacts;
using ReactiveUI.Fody.Helpers;
using System.Collections.Immutable;

namespace _talraNo.Data.Chats;

public record ChatSelectParticipantsArgs(
    string ProfileGuid,
    ChatId ChatId,
    ImmutableArray<Contact> PreselectedContacts);
