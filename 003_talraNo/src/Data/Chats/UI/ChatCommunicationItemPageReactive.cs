/*
 * Reactive page base typed to the chat communication item view model.
 */
using ReactiveUI;

namespace _talraNo.Data.Chats.UI;

public class ChatCommunicationItemPageReactive : ReactivePage<ChatCommunicationItemPageVm>
{
}
