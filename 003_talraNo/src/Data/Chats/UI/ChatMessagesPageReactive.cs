/*
 * Declares a ReactiveUI page whose ViewModel property is typed as ChatMessagesPageVm.
 */
using ReactiveUI;

namespace _talraNo.Data.Chats.UI;

public class ChatMessagesPageReactive : ReactivePage<ChatMessagesPageVm>
{
    /// <summary>
    /// This constructor itself sets up no bindings and assigns no view model.
    /// </summary>
    public ChatMessagesPageReactive()
    {
    }
}
