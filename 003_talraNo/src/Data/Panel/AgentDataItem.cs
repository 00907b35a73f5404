/*
 * Holds one agent's details for a panel context menu, and derives a label and a list of the
 * agent's logged-in queues from the constructor values.
 */
using System.Collections.Generic;
using System.Linq;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.Panel.UI;
using _talraNo.Data.Util;

namespace _talraNo.Data.Panel;

public record AgentDataItem(string Number, string Name, string Email, IReadOnlyCollection<QueueAgentInfo> AgentQueueInfoList, ExtensionStatusType ExtStatusType, string StatusTitle, string ProfileGuid, CallContextCommunicationSource CallContextCommunicationSource, ChatContextCommunicationSource ChatContextCommunicationSource, bool HasProvider) : IAgentContextMenuItem
{
    /// <summary>
    /// Set once at construction: only entries whose IsLoggedIn is true contribute their QueueName,
    /// in list order.
    /// </summary>
    public string Queues { get; } = AgentQueueInfoList.Where(agentInfoList => agentInfoList.IsLoggedIn).Select(agentInfoList => agentInfoList.QueueName).JoinToString(", ");

    /// <summary>
    /// For example, Name "Support" and Number "101" give "Support (101)".
    /// </summary>
    public string NameWithExtension { get; } = $"{Name} ({Number})";
}
