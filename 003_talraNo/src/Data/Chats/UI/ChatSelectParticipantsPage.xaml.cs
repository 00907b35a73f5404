/*
 * Resolves its view model from the app when constructed, then hands the navigation parameter to
 * that view model each time the page is navigated to.
 */
using Microsoft.UI.Xaml.Navigation;
using ReactiveUI;

namespace _talraNo.Data.Chats.UI
{
    /// <summary>
    /// ChatSelectParticipantsPage.
    /// </summary>
    public sealed partial class ChatSelectParticipantsPage : ChatSelectParticipantsReactivePage
    {
        public ChatSelectParticipantsPage()
        {
            InitializeComponent();
            ViewModel = App.GetReactiveVm<ChatSelectParticipantVm>();
            this.WhenActivated(_ => { });
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // The direct cast throws if the parameter is some other type, while a null parameter
            // reaches SetArgs as null.
            ViewModel?.SetArgs((ChatSelectParticipantsArgs)e.Parameter);
        }
    }
}
