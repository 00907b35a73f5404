/*
 * Reactive user control bound to ChatFlyoutMenuVm, with an empty constructor.
 */
using ReactiveUI;

namespace _talraNo.Data.Chats.UI;

public class ChatFlyoutMenuReactive : ReactiveUserControl<ChatFlyoutMenuVm>
{
	public ChatFlyoutMenuReactive()
	{
	}
}
