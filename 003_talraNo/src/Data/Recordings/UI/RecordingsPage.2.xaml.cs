/*
 * Code-behind for the recordings page that connects view-model interactions and error messages to
 * the UI. On each activation it registers dialog handlers for three interactions and an in-app
 * notification handler for extension-action errors. It ties each registration to that activation's
 * disposables. Clicking a list item hands the recording to the playback command.
 */
using System;
using System.Reactive.Disposables;
using _talraNo.Attributes;
using _talraNo.Controls;
using _talraNo.Data.CallForwarding.UI.Extensions;
using _talraNo.Data.Util;
using _talraNo.UI;
using Microsoft.UI.Xaml.Controls;
using ReactiveUI;

#nullable enable

namespace _talraNo.Data.Recordings.UI
{
    [Navigate(GoBack = false)]
    public sealed partial class RecordingsPage : ReactiveRecordingsPage
    {
        private readonly ISchedulerProvider _schedulerProvider;

        public RecordingsPage()
        {
            InitializeComponent();
            this.InitInstanceCounter(this);
            // Resolved from the app's service container and used only for the in-app notification
            // handler.
            _schedulerProvider = App.GetService<ISchedulerProvider>();
            DataContext = ViewModel;
            // The handlers are disposed when the page deactivates, so showing the page again does
            // not stack duplicate handlers.
            this.WhenActivated(subscriptions =>
            {
                RegisterInteractionHandlers(subscriptions);
                RegisterNotificationHandler(subscriptions);
            });
        }

        private void RegisterInteractionHandlers(CompositeDisposable subscriptions)
        {
            ViewModel.TranscriptionDisplayingInteraction.RegisterInformationInteractionHandler(() => XamlRoot, _dialogFactory, _dialogManager).DisposeWith(subscriptions);
            ViewModel.ErrorDisplayingInteraction.RegisterInformationInteractionHandler(() => XamlRoot, _dialogFactory, _dialogManager).DisposeWith(subscriptions);
            ViewModel.ItemDeletionInteraction.RegisterItemDeletionInteractionHandler(() => XamlRoot, _dialogFactory, _dialogManager).DisposeWith(subscriptions);
        }

        private void RegisterNotificationHandler(CompositeDisposable subscriptions)
        {
            ViewModel.ExtensionActionsVm.ErrorMessageStream.RegisterInAppNotificationHandler(PopupNotifier.NotificationQueue, _schedulerProvider).DisposeWith(subscriptions);
        }

        private void ListView_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Any clicked item that is not a RecordingItem throws here and is never passed to
            // playback.
            if (e.ClickedItem is not RecordingItem item)
            {
                throw new ArgumentException(@"Wrong argument type.", nameof(e));
            }

            ViewModel.RequestPlayback.CheckAndExecute(item);
        }
    }
}
