/*
 * Empty WinUI page typed to ChatParticipantsPageVm through ReactiveUI's ReactivePage, with nothing
 * set up in its constructor.
 */
using System.Reactive.Disposables;
using _talraNo.UI;
using CommunityToolkit.WinUI.UI;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using ReactiveUI;
using ReactiveUI.WinUI;
using ReactiveUI.Validation.Extensions;

namespace _talraNo.Data.Chats.UI;

public class ChatParticipantsPageReactive: ReactivePage<ChatParticipantsPageVm>
{
    public ChatParticipantsPageReactive()
    {
	}
}
