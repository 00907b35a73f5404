/*
 * Wraps an integer participant id; zero, the default, counts as unknown.
 */
namespace _talraNo.Data.Chats.Messages;

public record struct ParticipantId(int Value)
{
  public readonly bool IsUnknown => Value == 0;
}
