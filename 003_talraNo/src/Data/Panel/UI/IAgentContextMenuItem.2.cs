namespace _talraNo.Data.Panel.UI;

/// <summary>
/// Carries what the agent context menu needs to call, chat or email an agent.
/// </summary>
internal interface IAgentContextMenuItem
{
    string Number { get; }
    string Name { get; }
    string Email { get; }
    string ProfileGuid { get; }
    Contacts.CallContextCommunicationSource CallContextCommunicationSource { get; }
    Chats.ChatContextCommunicationSource ChatContextCommunicationSource { get; }
    bool HasProvider { get; }
}
