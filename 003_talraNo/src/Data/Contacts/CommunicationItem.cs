/*
 * Immutable record pairing a communication type with a string value; equality compares both
 * members.
 */
namespace _talraNo.Data.Contacts;

public sealed record CommunicationItem(CommunicationType Type, string Value);
