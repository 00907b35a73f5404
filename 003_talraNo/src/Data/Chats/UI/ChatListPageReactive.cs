using ReactiveUI;

namespace _talraNo.Data.Chats.UI;

/// <summary>
/// Reactive base class for the chat list page.
/// </summary>
public class ChatListPageReactive : ReactivePage<ChatListPageVm>
{
}
