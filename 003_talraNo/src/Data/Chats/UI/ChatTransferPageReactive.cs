using ReactiveUI;

namespace _talraNo.Data.Chats.UI;

/// <summary>
/// A WinUI page base backed by the chat transfer view model.
/// </summary>
public class ChatTransferPageReactive : ReactivePage<ChatTransferPageVm>
{
}
