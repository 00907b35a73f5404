using _talraNo.Data.CallControl;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.Panel.UI;
using _talraNo.Data.Search;
namespace _talraNo.Data.Panel;

/// <summary>
/// Agent row shown in the panel; carries both call and chat communication sources so the same agent
/// context menu can offer either.
/// </summary>
public record AgentDataItem(string Number, string Name, string Email, string Queues, ExtensionStatusType ExtStatusType, string ProfileGuid, CallContextCommunicationSource CallContextCommunicationSource,
    ChatContextCommunicationSource ChatContextCommunicationSource, bool HasProvider) : IAgentContextMenuItem;
