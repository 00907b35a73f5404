/*
 * Immutable request carrying a profile GUID, agent and queue IDs, and desired login state.
 */
namespace _talraNo.Data.Panel.UI
{
    public record LogAgentSetStatusRequest(string ProfileGuid, int AgentId, int QueueId, bool IsLoggedIn);
}
