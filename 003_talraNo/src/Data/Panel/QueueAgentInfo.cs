/*
 * An agent's link to a queue, with its stats availability and login state.
 */
namespace _talraNo.Data.Panel;

public record QueueAgentInfo(
  int AgentId,
  int QueueId,
  string QueueName,
  bool HasStats,
  bool IsLoggedIn);
