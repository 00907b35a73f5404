using ReactiveUI;

namespace _talraNo.Data.Chats.UI
{
    /// <summary>
    /// ChatSelectParticipantsPage.
    /// </summary>
    public sealed partial class ChatSelectParticipantsPage : global::_talraNo.Data.Chats.UI.ChatSelectParticipantsReactivePage
    {
        /// <summary>
        /// ChatSelectParticipantsPage
        /// </summary>
        public ChatSelectParticipantsPage()
        {
            this.InitializeComponent();
            this.ViewModel = App.GetReactiveVm<global::_talraNo.Data.Chats.UI.ChatSelectParticipantVm>();
            this.WhenActivated((global::System.Action<global::System.IDisposable> blank) => { });
            
        }

        protected override void OnNavigatedTo(global::Microsoft.UI.Xaml.Navigation.NavigationEventArgs e)
        {
            ViewModel?.SetArgs((ChatSelectParticipantsArgs)e.Parameter);
        }
    }
}
