/*
 * Shows a chat's participant page that resolves its reactive view model from the app, then points
 * each loaded icon button at the view model's command for removing a participant.
 */
using _talraNo.Controls;
using _talraNo.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using ReactiveUI;

namespace _talraNo.Data.Chats.UI;

public sealed partial class ChatParticipantsPage : ChatParticipantsPageReactive
{
    public ChatParticipantsPage()
    {
        var vm = App.GetReactiveVm<ChatParticipantsPageVm>();
        ViewModel = vm;

        InitializeComponent();

        this.WhenActivated(_ =>
        {
        });
    }

    private void Btn_Loaded(object sender, RoutedEventArgs e)
    {
        if (sender is FontIconButton btn)
        {
            // A null ViewModel leaves the button with no command.
            btn.Command = ViewModel?.RemoveParticipant;
        }
    }
}
