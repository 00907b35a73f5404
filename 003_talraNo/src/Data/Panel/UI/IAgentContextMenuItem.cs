/*
 * Internal contract for agent context-menu data: number, name and email strings, a profile GUID,
 * call and chat communication sources, and a HasProvider flag.
 */
using _talraNo.Data.Contacts;
using _talraNo.Data.Chats;

namespace _talraNo.Data.Panel.UI;

interface IAgentContextMenuItem
{
    public string Number { get; }

    public string Name { get; }

    public string Email { get; }


    public string ProfileGuid { get; }

    public CallContextCommunicationSource CallContextCommunicationSource { get; }

    public ChatContextCommunicationSource ChatContextCommunicationSource { get; }

    public bool HasProvider { get; }
}
