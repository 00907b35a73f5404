/*
 * Builds the chat participants page by attaching its view model, loading the markup and
 * registering with ReactiveUI activation.
 */
using ReactiveUI;

namespace _talraNo.Data.Chats.UI
{
    public sealed partial class ChatParticipantsPage : global::_talraNo.Data.Chats.UI.ChatParticipantsPageReactive
    {
        /// <summary>
        /// ChatParticipantsPage constructor.
        /// </summary>
        public ChatParticipantsPage() 
        {   
            this.ViewModel = App.GetReactiveVm<ChatParticipantsPageVm>();
            this.InitializeComponent();
            // Even an empty block lets ReactiveUI activate the view model with this page.
            this.WhenActivated(_ => { });
        }
    }
}
