/*
 * The Reactions map of MessageChange holds these as values: a participant count plus an IsMine
 * flag.
 */
namespace _talraNo.Data.Chats
{
    public record Reaction(int ParticipantsNumber, bool IsMine);
}
