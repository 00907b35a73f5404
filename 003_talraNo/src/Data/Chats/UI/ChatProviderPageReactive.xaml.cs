/*
 * Defines a ReactiveUI page typed to ChatProviderPageVm, adding no behaviour of its own.
 */
using ReactiveUI;

namespace _talraNo.Data.Chats.UI;

public class ChatProviderPageReactive : ReactivePage<ChatProviderPageVm>
{
    // Constructor
    public ChatProviderPageReactive()
    {
    }
}
