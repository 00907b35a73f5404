namespace _talraNo.Data.Panel;

/// <summary>
/// One agent's membership in one queue; the same AgentId can appear once per queue.
/// </summary>
public record QueueAgentInfo(int AgentId, int QueueId, string QueueName, bool HasStats, bool IsLoggedIn);
