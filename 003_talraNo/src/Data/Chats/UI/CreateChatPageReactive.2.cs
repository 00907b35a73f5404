/*
 * Defines the typed reactive page base for chat creation and the arguments passed on navigation.
 */
using _talraNo.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Navigation;
using ReactiveUI;
using System.Reactive.Concurrency;
using System.Reactive.Disposables.Fluent;
using System.Reactive.Linq;
using Windows.Foundation;
using Windows.Graphics;

namespace _talraNo.Data.Chats.UI
{
    public class CreateChatPageReactive : ReactivePage<ChatCreatePageVm>
    {
    }

    /// <summary>
    /// Carries the profile identifier as a string, plus the kind of chat to create.
    /// </summary>
    public record ChatCreatePageArgs(string ProfileGuid, CreateChatType CreateChatType);
}
