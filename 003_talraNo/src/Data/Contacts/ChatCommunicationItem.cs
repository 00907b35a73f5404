/*
 * Immutable record pairing a communication type with a chat party; equality compares both members.
 */
namespace _talraNo.Data.Contacts;

public sealed record ChatCommunicationItem(CommunicationType Type, ChatParty Value);
