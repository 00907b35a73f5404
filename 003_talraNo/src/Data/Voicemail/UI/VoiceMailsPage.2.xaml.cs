/*
 * Code-behind for a voicemail list page. The constructor resolves navigation and dialog services
 * and binds a reactive view model as both data context and view model. While the page is active,
 * the view model's error interaction is shown as a dialog. Click handlers turn row actions into
 * dialer navigation, confirmed deletion, playback or a transcription dialog. Three static helpers
 * map a download status to visibility for the templates.
 */
using System;
using System.ComponentModel.Design;
using System.Reactive;
using _talraNo.Attributes;
using _talraNo.Convertors;
using _talraNo.Data.Shell;
using _talraNo.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Navigation;
using ReactiveUI;

using _talraNo.Controls;
using _talraNo.Data.Voicemail;
using CommunityToolkit.WinUI.UI.Controls;

namespace _talraNo.Data.Voicemail.UI
{
    [Navigate(GoBack = false)]
    public sealed partial class VoiceMailsPage
    {
        private readonly INavigationService _navigationService;
        private readonly IDialogFactory _dialogFactory;

        public VoiceMailsPage()
        {
            _navigationService = App.GetService<INavigationService>();
            _dialogFactory = App.GetService<IDialogFactory>();

            var vm = App.GetReactiveVm<VoicemailsVM>();
            DataContext = vm;
            ViewModel = vm;

            // ViewModel was assigned just above, so the null-forgiving access holds. The handler
            // is registered on each activation, and the disposable is handed back to WhenActivated
            // so it is released on deactivation.
            this.WhenActivated(RegisterErrorInteractionHandler(ViewModel!.ErrorDisplayingInteraction));

            InitializeComponent();
        }

        private void CallButton_Click(object sender, RoutedEventArgs e)
        {
            // The clicked element inherits the row's VoicemailListItem as its data context, which
            // is how the row is identified.
            if (sender is FrameworkElement { DataContext: VoicemailListItem item })
            {
                _navigationService.NavigateToDialer(item.CallerId, item.Name);
            }
        }

        /// <summary>
        /// The confirmation is awaited before the id is read. Deletion runs only on the primary
        /// (Delete) result.
        /// </summary>
        private async void RemoveItem_Click(object sender, RoutedEventArgs e)
        {
            var confirmResult = await _dialogFactory.CreateConfirmationDialog(XamlRoot,
                "t_Voicemail_DeleteConfirmMessage/Text", "t_Delete/Text", "t_Cancel/Text", "t_ConfirmAction/Text").ShowAsync();
            if (confirmResult == ContentDialogResult.Primary)
            {
                // The id comes from the Tag of the original source, not the sender. A missing,
                // non-int or zero tag deletes nothing.
                if (e.OriginalSource is Control { Tag: int id }
                    && id != 0)
                {
                    ViewModel?.RemoveVoicemail?.Execute(id);
                }
            }
        }

        private void ListView_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (e?.ClickedItem is VoicemailListItem clickedItem)
            {
                ViewModel?.PlayVoicemail?.Execute(clickedItem.Id);
            }
        }

        private async void ShowTranscription_Click(object sender, RoutedEventArgs e)
        {
            if (sender is FrameworkElement { DataContext: VoicemailListItem item })
            {
                await _dialogFactory.CreateScrollableInfoDialog(XamlRoot, "t_Transcription/Text", item.Transcription, "t_OK/Text")
                    .ShowAsync();
            }
        }

        private Action<Action<IDisposable>> RegisterErrorInteractionHandler(IInteraction<string, Unit> interaction)
        {
            // SetOutput with Unit marks the interaction as handled once the dialog closes, so the
            // view model's Handle call completes.
            return act => act(interaction.RegisterHandler(async interactionContext =>
            {
                await _dialogFactory.CreateScrollableInfoDialog(XamlRoot, "t_Error/Text", interactionContext.Input, "t_OK/Text")
                    .ShowAsync();

                interactionContext.SetOutput(Unit.Default);
            }));
        }

        /// <summary>
        /// For NotStarted, Downloaded and Downloading, exactly one of these three helpers returns
        /// Visible. Any other status collapses all three.
        /// </summary>
        public static Visibility ShowDownloadMenuItem(DownloadStatus status)
        {
            return status == DownloadStatus.NotStarted ? Visibility.Visible : Visibility.Collapsed;
        }

        public static Visibility CanOpenDownloadedFile(DownloadStatus status)
        {
            return status == DownloadStatus.Downloaded ? Visibility.Visible : Visibility.Collapsed;
        }

        public static Visibility ShowDownloadingProgress(DownloadStatus status)
        {
            return status == DownloadStatus.Downloading ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
