/*
 * Resolves its view model from the app, binds it as the data context, and passes the navigation
 * parameter to it on arrival.
 */
using _talraNo.Attributes;
using _talraNo.Data.Chats.Chats;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using ReactiveUI;

namespace _talraNo.Data.Chats.UI;

[Navigate(GoBack = true)]
public sealed partial class ChatMessagesFrowardPage : ChatMessagesFrowardPageReactive
{
    public ChatMessagesFrowardPage()
    {
        ViewModel = App.GetReactiveVm<ChatMessagesFrowardPageVm>();
        // Set before InitializeComponent so the XAML bindings resolve against this view model.
        DataContext = ViewModel;
        InitializeComponent();
        this.WhenActivated(_ => { });
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        // Any other parameter type, or a missing view model, is ignored.
        if (e.Parameter is not ChatMessagesFrowardPageArgs args || ViewModel is null) return;
        ViewModel.OnArgs(args);
    }
}
