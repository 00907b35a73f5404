/*
 * Immutable agent row for a queue panel that also serves as an agent context-menu item, holding
 * identity, extension status, queue state, nullable call figures and communication sources.
 */
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.Panel.UI;

namespace _talraNo.Data.Panel;

public record QueueAgentStatusItem(string ProfileGuid, int QueueId, int AgentId, string Name, string Number, string Email, ExtensionStatusType ExtStatusType, string StatusTitle, bool QueueState, bool HasStat,
    DateTime? LastCall, TimeSpan? TotalAgentTime, int? AnsweredCalls, int? AbandonedCalls, CallContextCommunicationSource CallContextCommunicationSource, ChatContextCommunicationSource ChatContextCommunicationSource, bool HasProvider) : IAgentContextMenuItem
{
    /// <summary>
    /// Built once at construction, so "Ann" and "101" give "Ann (101)".
    /// </summary>
    public string NameWithExtension { get; } = Name + " (" + Number + ")";

}
