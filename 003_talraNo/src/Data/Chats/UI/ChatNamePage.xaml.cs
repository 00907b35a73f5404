/*
 * Page for naming a chat: it takes its view model from the app, passes navigation arguments on to
 * it, and gives each loaded contact item the view model's participant-removal command.
 */
using System.Reactive.Linq;
using _talraNo.Attributes;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using ReactiveUI;

namespace _talraNo.Data.Chats.UI;

public class NameChatPageReactive : ReactivePage<NameChatPageVm>
{
}

[Navigate(GoBack = true)]
public sealed partial class ChatNamePage : NameChatPageReactive
{
    public ChatNamePage()
    {
        var vm = App.GetReactiveVm<NameChatPageVm>();
        DataContext = vm;
        ViewModel = vm;

        this.WhenActivated(_ => { });

        InitializeComponent();
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        // A null parameter, or one of another type, is ignored and leaves the view model's
        // arguments unchanged.
        if (e?.Parameter is NameChatPageReactiveArgs args)
        {
            ViewModel?.SetArgs(args);
        }
    }

    private void ContactListItemControl_Loaded(object sender, RoutedEventArgs e)
    {
        if (sender is Controls.ContactListItemControl contactListItemControl)
        {
            // This runs for each item as its control loads, so every contact row gets the same
            // command.
            if (ViewModel != null)
                contactListItemControl.DeleteCommand = ViewModel.DeleteParticipant;
        }
    }
}
