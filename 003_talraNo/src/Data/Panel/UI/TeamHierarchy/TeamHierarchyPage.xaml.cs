/*
 * A WinUI page that shows a team's extensions in a paginated grid and connects its controls to
 * view-model commands, dialogs and notifications. On activation it registers handlers for the
 * status-profile and number-selection dialogs and routes two error streams into in-app
 * notifications, all disposed with the activation scope; that scope also clears the subscriptions
 * made in the Loaded handler. Context menus are filled as they open: the call submenu requests its
 * items asynchronously and cancels any earlier request, while the flyout binds commands and shows
 * the status actions from a per-contact stream that lives until the flyout closes. Drag and drop
 * accepts a move onto a grid item and sends the dropped "ActiveCallInfoItem" property to the view
 * model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using ReactiveUI;
using H.NotifyIcon;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Windows.Foundation;
using _talraNo.Data.Extensions;
using Serilog;
using FontAwesome6;
using System.Threading;
using _talraNo.Data.Util;
using Windows.ApplicationModel.DataTransfer;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using _talraNo.UI;
using _talraNo.Behaviors;
using DynamicData.Binding;
using System.Reactive.Disposables;

namespace _talraNo.Data.Panel.UI.TeamHierarchy;

public sealed partial class TeamHierarchyPage : TeamHierarchyReactivePage
{
    private readonly ILogger _logger;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly IPanelDialogTracker _panelDialogTracker;
    private readonly ILocalizationService _localizationService;
    /// <summary>
    /// Holds subscriptions made outside WhenActivated, currently the Loaded handler's. Deactivation
    /// calls Clear rather than Dispose, so the same instance can take new subscriptions on the next
    /// load.
    /// </summary>
    private readonly CompositeDisposable _customSubscriptions;



    /// <summary>
    /// Belongs to the latest call-submenu request; a new submenu load cancels and replaces it.
    /// </summary>
    CancellationTokenSource _tokenSource;
    /// <summary>
    /// A SerialDisposable: assigning a new subscription disposes the previous one, so only the most
    /// recently opened flyout's status stream stays live.
    /// </summary>
    private readonly SerialDisposable _statusParams = new();

    public TeamHierarchyPage()
    {
        _customSubscriptions = new();
        InitializeComponent();
        this.InitInstanceCounter<TeamHierarchyPage>(this);

        _logger = App.GetService<ILoggerFactory>().Get<TeamHierarchyPage>();
        _schedulerProvider = App.GetService<ISchedulerProvider>();
        _panelDialogTracker = App.GetService<IPanelDialogTracker>();
        _localizationService = App.GetService<ILocalizationService>();
        DataContext = ViewModel;
        this.WhenActivated(subscriptions =>
        {
            // Clearing disposes the Loaded-handler subscriptions when the page deactivates.
            Disposable.Create(() => _customSubscriptions.Clear()).DisposeWith(subscriptions);
            RegisterInteractionHandlers(subscriptions);
            RegisterNotificationHandler(subscriptions);
        });
    }
    private void RegisterInteractionHandlers(CompositeDisposable subscriptions)
    {
        // Each status interaction builds a new profile dialog on this page's XamlRoot.
        ViewModel.ExtensionControlVm.SetStatusInteraction.RegisterPanelDialogInteractionHandler(args => 
            new Data.FwProfiles.SelectFwProfileDialog(XamlRoot, args), _dialogManager, _panelDialogTracker)
            .DisposeWith(subscriptions);
    }
    protected override void OnDestroy()
    {
        Bindings.StopTracking();
    }

    private void RegisterNotificationHandler(CompositeDisposable subscriptions)
    {
        // Errors from both view models share one notification queue on the given scheduler.
        Observable.Merge(ViewModel.ErrorMessageStream, ViewModel.ExtensionActionsVm.ErrorMessageStream)
            .RegisterInAppNotificationHandler(PopupNotifier.NotificationQueue, _schedulerProvider)
            .DisposeWith(subscriptions);

        // AttachCustomDialogCloseBehavior is passed as a callback so every number-selection dialog
        // also closes when its selection is interrupted.
        ViewModel.TeamContextMenuVm.ActiveCallActionsVm
            .SelectNumberInteraction
            .HandlePanelNumberSelection(
                subscriptions,
                XamlRoot,
                AttachCustomDialogCloseBehavior,
                _panelDialogTracker);
    }

    /// <summary>
    /// Hides the dialog when the view model signals an interruption for this profile and call. The
    /// subscription belongs to the dialog's disposables, so it ends with the dialog.
    /// </summary>
    private void AttachCustomDialogCloseBehavior(ContentDialog dialog, ActiveCallAction input, CompositeDisposable dialogDisposables)
    {
        ViewModel.TeamContextMenuVm.ActiveCallActionsVm
            .InterruptNumberSelectionStream(input.ProfileGuid, input.Lc.Id)
            .Subscribe(_ => dialog.Hide())
            .DisposeWith(dialogDisposables);
    }

    private void TeamHierarchyReactivePage_Loaded(object sender, RoutedEventArgs e)
    {
        // The button comes from the grid's template; a template without it makes loading fail
        // here.
        var showMoreButton = PaginatedGridView.FindChild<Button>("ShowMoreButton")
                             ?? throw new InvalidOperationException("The pagination control button was not found.");

        showMoreButton.Command = ViewModel.LoadMore;

        // notifyOnInitialValue sets the button's visibility at once, not only on the first change.
        // ObserveOn moves the Visibility update onto the main scheduler.
        ViewModel.WhenValueChanged(x => x.AllowShowMore, notifyOnInitialValue: true)
            .ObserveOn(_schedulerProvider.Main)
            .Do(isVisible => showMoreButton.Visibility = isVisible ? Visibility.Visible : Visibility.Collapsed)
            .Subscribe()
            .DisposeWith(_customSubscriptions);
    }

    async private void MenuFlyoutSubItem_Loading(FrameworkElement sender, object a)
    {
        // Cancels an in-flight request from an earlier submenu load so a late answer is not
        // awaited.
        _tokenSource?.Cancel();
        _tokenSource?.Dispose();
        _tokenSource = new CancellationTokenSource();

        if (sender is MenuFlyoutSubItem menuFlyoutSubItem && ViewModel != null)
        {
            if (menuFlyoutSubItem.DataContext is ExtensionItem dataContext)
            {
                var callId = dataContext.DisplayConnectionId;

                // Items without a connection id get no call actions.
                if (callId != null)
                {
                    // A failed request is logged and turned into a null result, which is still
                    // passed on to CallContextActions.
                    var result = await ViewModel.TeamContextMenuVm.GetContextMenuItems(dataContext.ProfileGuid, callId.Value)
                    .OnErrorConstructItem(ex =>
                    {
                        _logger.Error(ex, "Failed to request team context menu items for the panel.");
                        return null;
                    })
                    .ToTask(_tokenSource);

                    menuFlyoutSubItem.CallContextActions(ViewModel.TeamContextMenuVm.ActiveCallActionsVm, result, _localizationService);
                }
            }
        }
    }

    private void ThisFlyout_Opening(object sender, object e)
    {
        if (sender is MenuFlyout flyout)
        {
            // First throws if the flyout has no item with this tag, so all three tags must exist
            // in the markup.
            var setStatusMenuItem = (MenuFlyoutItem)flyout.Items.First(item => "SetStatus".Equals(item.Tag));
            setStatusMenuItem.Command = ViewModel.ExtensionControlVm.ShowSetStatusDialog;

            var editStatusMenuItem = (MenuFlyoutItem)flyout.Items.First(item => "EditStatus".Equals(item.Tag));
            editStatusMenuItem.Command = ViewModel.ExtensionControlVm.EditFwProfiles;

            var openContactItem = (MenuFlyoutItem)flyout.Items.First(item => "OpenContact".Equals(item.Tag));
            openContactItem.Command = ViewModel.OpenContactCard;

            // The colleague's own set/edit args, as the contact card gets them; an action the user
            // may not take is not offered (both stay hidden until this colleague's args come).
            setStatusMenuItem.Visibility = editStatusMenuItem.Visibility = Visibility.Collapsed;
            // Only an ExtensionItem data context starts the stream. Otherwise both status items
            // stay collapsed, and the previous flyout's subscription is left in place until the
            // flyout closes.
            if (setStatusMenuItem.DataContext is ExtensionItem extensionItem)
                _statusParams.Disposable = ViewModel.ExtensionControlVm.ParamsForContactStream(extensionItem.CreateFakeContact()).ObserveOn(_schedulerProvider.Main).Subscribe(p =>
                {
                    (setStatusMenuItem.CommandParameter, editStatusMenuItem.CommandParameter) = (p.Args, p.EditArgs);
                    setStatusMenuItem.Visibility = p.CanSetStatus ? Visibility.Visible : Visibility.Collapsed;
                    editStatusMenuItem.Visibility = p.CanEditFwProfiles ? Visibility.Visible : Visibility.Collapsed;
                });
        }
    }

    /// <summary>
    /// Closing the flyout disposes its status stream.
    /// </summary>
    private void ThisFlyout_Closed(object sender, object e) => _statusParams.Disposable = null;

    private void Grid_DragEnter(object sender, DragEventArgs e)
    {
        if (sender is not GridViewItem)
            return;

        // Offers a move and shows the dragged content and glyph without a caption.
        e.AcceptedOperation = DataPackageOperation.Move;
        e.DragUIOverride.IsCaptionVisible = false;
        e.DragUIOverride.IsContentVisible = true;
        e.DragUIOverride.IsGlyphVisible = true;
    }

    private void Grid_Drop(object sender, DragEventArgs e)
    {
        if (sender is not GridViewItem gridViewItem)
            return;

        // A drop without the expected data view is ignored.
        var properties = RetrieveDragAndDropProperty(e);
        if (properties is null)
            return;

        // Pairs the target item's data context with the dropped value; CheckAndExecute runs the
        // command only when it can execute.
        ViewModel.DropDataCommand.CheckAndExecute(new DataGridConsumerBehaviorResult(gridViewItem.DataContext, properties.Value.Value));
    }

    private void ListViewItem_PointerExited(object sender, PointerRoutedEventArgs e)
    {
        if (sender is not GridViewItem grid)
            return;

        // Returns the item to its "Normal" visual state when the pointer leaves it.
        VisualStateManager.GoToState(grid, "Normal", true);
    }

    private static KeyValuePair<string, object>? RetrieveDragAndDropProperty(DragEventArgs e)
    {
        var data = e.DataView;
        if (data is null)
            return null;

        // Looks the entry up by key among the data package's properties.
        return data.Properties.FirstOrDefault(kvp => kvp.Key == "ActiveCallInfoItem");
    }
}
