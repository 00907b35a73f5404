/*
 * Code-behind for a page that lists team extensions. The constructor resolves services through
 * Get<T>, makes the view model the DataContext, and on each activation registers dialog, status
 * and error-notification handlers that are disposed with that activation. Clicking an item opens
 * the dialer. The call submenu fetches its actions asynchronously for the item's displayed
 * connection. The item flyout binds its commands and shows status actions according to a params
 * stream that stays subscribed only while the flyout is open.
 */
#nullable enable

using System;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using _talraNo.Attributes;
using _talraNo.Controls;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Panel;
using _talraNo.Data.Panel.UI;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using Microsoft.UI;
using H.NotifyIcon.Core;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using ReactiveUI;
using Serilog;
using Windows.Foundation;
using Windows.Graphics;
using H.NotifyIcon;
using Microsoft.UI.Windowing;
using Microsoft.Windows.AppLifecycle;
using DispatcherQueue = Microsoft.UI.Dispatching.DispatcherQueue;

namespace _talraNo.Data.Extensions.UI;

[Navigate(GoBack = false)]
public sealed partial class TeamPage : ReactiveTeamPage
{
    private readonly ILogger _logger;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly INavigationService _navigationService;
    private readonly ILocalizationService _localizationService;
    /// <summary>
    /// Replaced on every submenu load; the previous source is cancelled first so an older pending
    /// context-menu request is abandoned.
    /// </summary>
    private CancellationTokenSource? tokenSource;
    /// <summary>
    /// Assigning a new Disposable disposes the previous one, so repeated flyout openings keep at
    /// most one params subscription alive.
    /// </summary>
    private readonly SerialDisposable _statusParams = new();


    public TeamPage()
    {
        var loggerFactory = Get<ILoggerFactory>();
        _logger = loggerFactory.Get<TeamPage>();
        _navigationService = Get<INavigationService>();
        _localizationService = Get<ILocalizationService>();
        _schedulerProvider = Get<ISchedulerProvider>();

        DataContext = ViewModel;
        this.InitInstanceCounter();
        InitializeComponent();

        // Register custom dialog handling
        this.WhenActivated(subscriptions =>
        {
            // Close behaviour for each number-selection dialog goes into that dialog's own
            // disposables rather than the page's activation subscriptions.
            ViewModel.TeamContextMenuVm.ActiveCallActionsVm.SelectNumberInteraction.HandleNumberSelection(subscriptions, this.XamlRoot,
                (dialog, _, dialogDisposables) =>
                {
                    AttachCustomDialogCloseBehavior(dialog, dialogDisposables);
                });

            // Both registrations join the activation's subscriptions, so they are disposed when
            // the page deactivates.
            RegisterInteractionHandlers(subscriptions);
            RegisterNotificationHandler(subscriptions);
        });
    }

    private void RegisterInteractionHandlers(CompositeDisposable subscriptions)
    {
        // Each set-status request from the view model is answered by a profile-selection dialog
        // rooted at this page's XamlRoot.
        ViewModel.ExtControlVm.SetStatusInteraction
            .RegisterDialogInteractionHandler(args => new SelectFwProfileDialog(XamlRoot, args), _dialogManager)
            .DisposeWith(subscriptions);
    }

    private void RegisterNotificationHandler(CompositeDisposable subscriptions)
    {
        // Error messages from extension actions surface as in-app notifications through the shared
        // popup queue.
        ViewModel.ExtensionActionsVm.ErrorMessageStream.RegisterInAppNotificationHandler(PopupNotifier.NotificationQueue, _schedulerProvider)
            .DisposeWith(subscriptions);
    }
    
    protected override void OnDestroy()
    {
        //Better safe than sorry.
        Bindings.StopTracking();
    }

    /// <summary>
    /// Any new call hides the dialog whatever its id. A termination hides it only when the ended
    /// ids include the dialog's CallId: for a dialog on call 7, terminated {3, 7} hides it and {3}
    /// leaves it open.
    /// </summary>
    private void AttachCustomDialogCloseBehavior(NumberSelectorDialog dialog, CompositeDisposable dialogDisposables)
    {
        // Common logic to close dialog when a call is answered or terminated
        ViewModel!.ActiveCallsVM.NewCallIdsStream
            .Subscribe(_ => dialog.Hide()).DisposeWith(dialogDisposables);

        ViewModel.ActiveCallsVM.TerminatedCallIdsStream
            .Subscribe(terminatedCallIds =>
            {
                if (terminatedCallIds.Contains(dialog.CallId))
                {
                    dialog.Hide();
                }
            }).DisposeWith(dialogDisposables);
    }

    /// <summary>
    /// Only ExtensionItem clicks navigate; other item types are ignored.
    /// </summary>
    private void ListView_ItemClick(object sender, ItemClickEventArgs e)
    {
        if (e.ClickedItem is ExtensionItem extItem)
        {
            _navigationService.NavigateToDialer(extItem.Number, extItem.Name);
        }
    }

    private async void MenuFlyoutSubItem_Loading(FrameworkElement sender, object args)
    {
        // Cancel and dispose the earlier source before replacing it, so a slow earlier request
        // cannot complete into this submenu.
        tokenSource?.Cancel();
        tokenSource?.Dispose();
        tokenSource = null;
        tokenSource = new CancellationTokenSource();

        if (sender is MenuFlyoutSubItem menuFlyoutSubItem
            && ViewModel != null)
        {
            if (menuFlyoutSubItem.DataContext is ExtensionItem extensionItem)
            {
                var profileGuid = extensionItem.ProfileGuid;
                // Items with no displayed connection id get no call actions, and the submenu is
                // left unchanged.
                if (extensionItem.DisplayConnectionId.HasValue)
                {
                    var callId = extensionItem.DisplayConnectionId.Value;

                    // A failed request is logged and turned into a null actions item, so
                    // CallContextActions still runs, with null.
                    var actions = await ViewModel.TeamContextMenuVm.GetContextMenuItems(profileGuid, callId)
                        .OnErrorConstructItem<ActiveCallActions>(ex =>
                        {
                            _logger.Error(ex, "Failed to request team context menu items for the page.");
                            return null;
                        }).ToTask(tokenSource);
                    menuFlyoutSubItem.CallContextActions(ViewModel.TeamContextMenuVm.ActiveCallActionsVm,
                        actions, _localizationService);
                }

            }
        }
    }

    private void ThisFlyout_Opening(object sender, object e)
    {
        if (sender is MenuFlyout flyout)
        {
            // First throws if no item carries the tag, and the cast throws if the tagged item is
            // not a MenuFlyoutItem.
            var setStatusItem = (MenuFlyoutItem)flyout.Items.First(item => "SetStatus".Equals(item.Tag));
            setStatusItem.Command = ViewModel.ExtControlVm.ShowSetStatusDialog;
            
            var editStatusItem = (MenuFlyoutItem)flyout.Items.First(item => "EditStatus".Equals(item.Tag));
            editStatusItem.Command = ViewModel.ExtControlVm.EditFwProfiles;

            var contactItem = (MenuFlyoutItem)flyout.Items.First(item => "OpenContact".Equals(item.Tag));
            contactItem.Command = ViewModel.OpenContactCard;

            // The colleague's own set/edit args, as the contact card gets them; an action the user
            // may not take is not offered (both stay hidden until the colleague's args come).
            setStatusItem.Visibility = editStatusItem.Visibility = Visibility.Collapsed;
            // Only an ExtensionItem context subscribes. Updates are observed on the main scheduler
            // because they set command parameters and visibility on UI elements.
            if (setStatusItem.DataContext is ExtensionItem extItem)
                _statusParams.Disposable = ViewModel.ExtControlVm.ParamsForContactStream(extItem.CreateFakeContact()).ObserveOn(_schedulerProvider.Main).Subscribe(p =>
                {
                    (setStatusItem.CommandParameter, editStatusItem.CommandParameter) = (p.Args, p.EditArgs);
                    setStatusItem.Visibility = p.CanSetStatus ? Visibility.Visible : Visibility.Collapsed;
                    editStatusItem.Visibility = p.CanEditFwProfiles ? Visibility.Visible : Visibility.Collapsed;
                });
        }
    }

    /// <summary>
    /// Closing the flyout disposes the params subscription, so a closed flyout gets no further
    /// updates.
    /// </summary>
    private void ThisFlyout_Closed(object sender, object e) => _statusParams.Disposable = null;
}
