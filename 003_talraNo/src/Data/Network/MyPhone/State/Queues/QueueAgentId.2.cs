/*
 * Composite key pairing a queue id with an agent id.
 */
namespace _talraNo.Data.Network.MyPhone.State.Queues;

public record struct QueueAgentId(int QueueId, int AgentId);
