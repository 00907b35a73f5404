#pragma warning disable 1591

using System;
using System.Reactive;
using System.Reactive.Disposables;
using _talraNo.Data.FileManager;
using _talraNo.Data.Util;
using _talraNo.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using ReactiveUI;

namespace _talraNo.Data.Voicemail.UI
{
    /// <summary>
    /// VoiceMailsPage
    /// </summary>
    [global::_talraNo.Attributes.Navigate(GoBack=false)]
    public sealed partial class VoiceMailsPage : global::_talraNo.Data.Voicemail.UI.VoiceMailsPageReactive
    {
        private readonly global::_talraNo.Data.Util.ISchedulerProvider _schedulerProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="VoiceMailsPage"/> class.
        /// </summary>
        public VoiceMailsPage()
        {
            this.InitializeComponent();
            this.InitInstanceCounter<VoiceMailsPage>(this);
            _schedulerProvider = this.Get<global::_talraNo.Data.Util.ISchedulerProvider>();
            this.DataContext = this.ViewModel;

            this.WhenActivated(OnActivated);
        }

        private void OnActivated(global::System.Reactive.Disposables.CompositeDisposable subscriptions)
        {
            RegisterInteractionHandlers(subscriptions);
            RegisterNotificationHandler(subscriptions);
        }

        private void RegisterInteractionHandlers(global::System.Reactive.Disposables.CompositeDisposable subscriptions)
        {
            this.RegisterTranscriptionInteractionHandler(this.ViewModel.TranscriptionDisplayingInteraction).DisposeWith(subscriptions);
            this.RegisterErrorInteractionHandler(this.ViewModel.ErrorDisplayingInteraction).DisposeWith(subscriptions);
            this.RegisterItemDeletionInteractionHandler(this.ViewModel.ItemDeletionInteraction).DisposeWith(subscriptions);
        }

        private void RegisterNotificationHandler(global::System.Reactive.Disposables.CompositeDisposable subscriptions)
        {
            global::_talraNo.Data.Util.InAppNotification
                .RegisterInAppNotificationHandler(
                    this.ViewModel.ExtensionActionsVm.ErrorMessageStream,
                    this.PopupNotifier.NotificationQueue, this._schedulerProvider)
                .DisposeWith(subscriptions);
        }

        private void ListView_ItemClick(object sender, global::Microsoft.UI.Xaml.Controls.ItemClickEventArgs e)
        {
            if (e?.ClickedItem is VoicemailListItem listViewItem)
            {
                this.ViewModel?.PlayVoicemail?.CheckAndExecute(listViewItem.Id);
            }
        }

        private IDisposable RegisterItemDeletionInteractionHandler(
                IInteraction<Unit, _talraNo.Data.Util.InteractionResult> interaction) =>
            interaction.RegisterDialogInteractionHandler<ContentDialog, Unit>
                (_ => this._dialogFactory.CreateConfirmationDialog(this.XamlRoot,
                        "t_Voicemail_DeleteConfirmMessage/Text", "t_Delete/Text",
                        "t_Cancel/Text", "t_ConfirmAction/Text"),
                    this._dialogManager);

        private IDisposable RegisterErrorInteractionHandler(
                IInteraction<string, _talraNo.Data.Util.InteractionResult> interaction) =>
            interaction.RegisterDialogInteractionHandler<ContentDialog, string>
                (input => this._dialogFactory.CreateScrollableInfoDialog(this.XamlRoot,
                        "t_Error/Text", input, "t_OK/Text"),
                    this._dialogManager);

        private IDisposable RegisterTranscriptionInteractionHandler(
                IInteraction<string, _talraNo.Data.Util.InteractionResult> interaction) =>
            interaction.RegisterDialogInteractionHandler<ContentDialog, string>
                (input => this._dialogFactory.CreateScrollableInfoDialog(this.XamlRoot,
                        "t_Transcription/Text", input, "t_OK/Text"),
                    this._dialogManager);

        public static Visibility ShowDownloadMenuItem(DownloadFileStatus status)
        {
            return status is DownloadFileStatus.ReadyForDownloading ? Visibility.Visible : Visibility.Collapsed;
        }

        public static Visibility CanOpenDownloadedFile(DownloadFileStatus status)
        {
            return status is DownloadFileStatus.Downloaded ? Visibility.Visible : Visibility.Collapsed;
        }

        public static Visibility ShowDownloadingProgress(DownloadFileStatus status)
        {
            return status is DownloadFileStatus.Downloading ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}

#pragma warning restore 1591
