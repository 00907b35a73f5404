/*
 * Runs the call history page: it binds the view model as data context and, each time the page is
 * activated, wires the view model's interactions to confirmation or report dialogs and its message
 * streams to in-app notifications. All of these registrations are tied to the activation scope, so
 * they are dropped when the page deactivates. Click handlers forward list and button events to
 * view model commands, and Refresh lets callers reload the data.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Attributes;
using MyPhone;
using Serilog;
using ReactiveUI;
using _talraNo.Data.Util;
using _talraNo.UI;

namespace _talraNo.Data.CallHistory.UI;

[Navigate(GoBack = false)]
public sealed partial class CallHistoryPage : ReactiveCallHistoryPage, IRefreshablePage
{
  /// <summary>
  /// Resolved once in the constructor and later passed to the notification handler.
  /// </summary>
  private readonly ISchedulerProvider _schedulerProvider;

  public CallHistoryPage()
  {
    InitializeComponent();
    this.InitInstanceCounter();

    _schedulerProvider = this.Get<ISchedulerProvider>();
    // Bindings in the page's markup resolve against the view model rather than the page itself.
    DataContext = ViewModel;
    this.WhenActivated(subscriptions =>
    {
      // Ties _subscriptions, which collects the report-request subscriptions made in
      // GetReportButton_Click, to the activation scope so they are disposed when the page
      // deactivates.
      _subscriptions.DisposeWith(subscriptions);
      RegisterInteractionHandlers(subscriptions);
      RegisterNotificationHandler(subscriptions);
    });
  }

  public void Refresh()
  {
    // Part of IRefreshablePage. It only forwards to the view model, which does the reload.
    ViewModel!.RefreshData();
  }

  private void RegisterInteractionHandlers(CompositeDisposable subscriptions)
  {
    // The report dialog receives the interaction's arguments, unlike the confirmation dialogs
    // below, which ignore their input.
    ViewModel!.ShowQualityReportInteraction
                                          .RegisterDialogInteractionHandler(args => new CallQualityReportDialog(XamlRoot, args), _dialogManager)
                                          .DisposeWith(subscriptions);

    RegisterNumberBlockInteractionHandler(ViewModel!.BlockNumberVm.NumberBlockInteraction).DisposeWith(subscriptions);
    RegisterDeleteAllInteractionHandler(ViewModel!.DeleteAllInteraction).DisposeWith(subscriptions);
    RegisterDeleteInteractionHandler(ViewModel!.DeleteInteraction).DisposeWith(subscriptions);
  }

  private void RegisterNotificationHandler(CompositeDisposable subscriptions)
  {
    // Errors from the page, number-blocking and extension-action view models are shown through one
    // merged stream. Success messages come only from the number-blocking view model.
    Observable.Merge(ViewModel!.ErrorMessageStream, ViewModel.BlockNumberVm.ErrorMessageStream, ViewModel.ExtensionActionsVm.ErrorMessageStream)
      .RegisterInAppNotificationHandler(ViewModel.BlockNumberVm.SuccessMessageStream, PopupNotifier.NotificationQueue, _schedulerProvider)
      .DisposeWith(subscriptions);
  }

  private IDisposable RegisterDeleteInteractionHandler(IInteraction<Unit, InteractionResult> interaction)
  {
    // The three confirmation handlers differ only in the message key and the confirm-button key
    // given to the dialog factory.
    return interaction.RegisterDialogInteractionHandler(_ => _dialogFactory.CreateConfirmationDialog(XamlRoot,
                                                                                                     "t_CallHistory_DeleteConfirmMessage/Text",
                                                                                                     "t_Delete/Text",
                                                                                                     "t_Cancel/Text",
                                                                                                     "t_ConfirmAction/Text"),
                                         _dialogManager);
  }

  private IDisposable RegisterDeleteAllInteractionHandler(IInteraction<Unit, InteractionResult> interaction)
  {
    return interaction.RegisterDialogInteractionHandler(_ => _dialogFactory.CreateConfirmationDialog(XamlRoot,
                                                                                                     "t_AllRecentsDeleteConfirm/Text",
                                                                                                     "t_Delete/Text",
                                                                                                     "t_Cancel/Text",
                                                                                                     "t_ConfirmAction/Text"),
                                         _dialogManager);
  }

  private IDisposable RegisterNumberBlockInteractionHandler(IInteraction<Unit, InteractionResult> interaction)
  {
    // Uses a "yes" key instead of "delete" for the confirm button, since blocking is not a
    // deletion.
    return interaction.RegisterDialogInteractionHandler(_ => _dialogFactory.CreateConfirmationDialog(XamlRoot,
                                                                                                     "t_BlockNumberConfirmation/Text",
                                                                                                     "t_Yes/Text",
                                                                                                     "t_Cancel/Text",
                                                                                                     "t_ConfirmAction/Text"),
                                         _dialogManager);
  }

  private void IconButton_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
  {
    // ShowAttachedFlyout needs a FrameworkElement, so any other sender is rejected with an
    // exception.
    if (sender is not Microsoft.UI.Xaml.FrameworkElement element)
    {
      throw new ArgumentException("Wrong argument type.", nameof(sender));
    }

    Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase.ShowAttachedFlyout(element);
  }

  private void ListView_ItemClick(object sender, Microsoft.UI.Xaml.Controls.ItemClickEventArgs e)
  {
    if (e.ClickedItem is not CallHistoryItem item)
    {
      throw new ArgumentException("Wrong argument type.", nameof(e));
    }

    // A clicked history entry starts a call with its number and name as a tuple.
    ViewModel!.MakeCall.CheckAndExecute((item.Number, item.Name));
  }

  private void GetReportButton_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
  {
    // Unlike the other handlers, this one returns quietly when there is no view model instead of
    // relying on the null-forgiving operator.
    if (ViewModel == null)
    {
      return;
    }

    if (sender is not Controls.FontIconButton button)
    {
      throw new ArgumentException("Report FontIconButton expected", nameof(sender));
    }

    // The history entry is read from the button's CommandParameter, not from the click arguments.
    if (button.CommandParameter is not CallHistoryItem history)
    {
      throw new ArgumentException("Button command parameter is not set");
    }

    // OnErrorComplete turns a failed request into completion, so an error ends this subscription
    // without propagating. The subscription is kept in _subscriptions until deactivation.
    ViewModel.RequestReport.CheckAndExecute(history).OnErrorComplete()
             .Subscribe().DisposeWith(_subscriptions);
  }
}
