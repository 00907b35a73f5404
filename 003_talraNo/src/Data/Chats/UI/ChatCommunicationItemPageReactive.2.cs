using Microsoft.UI.Xaml.Navigation;
using ReactiveUI;
using _talraNo.Data.Contacts;

namespace _talraNo.Data.Chats.UI;

public record ChatCommunicationItemPageArgs(string ProfileGuid, IReadOnlyList<CommunicationItem> CommunicationItems);

public class ChatCommunicationItemPageReactive : ReactivePage<ChatCommunicationItemPageVm>
{
}
