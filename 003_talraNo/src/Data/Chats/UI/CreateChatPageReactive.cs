/*
 * Fixes ReactivePage to ChatCreatePageVm, giving a derived page a typed ViewModel property.
 */
using ReactiveUI;

namespace _talraNo.Data.Chats.UI;

public class CreateChatPageReactive : ReactivePage<ChatCreatePageVm>
{
}
