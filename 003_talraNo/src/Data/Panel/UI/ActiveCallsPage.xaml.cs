/*
 * Backs a page that lists active calls in a data grid driven by a reactive view model taken from
 * the app's service locator. While the page is activated, it wires number-selection dialogs to
 * close when their call ends. It also restores stored column widths once the grid has loaded and
 * saves the current widths when the activation scope is disposed. Row context menus are filled
 * from view-model data fetched asynchronously, and each new opening cancels the previous fetch.
 * Loaded rows carry a drag handler that asks the view model for an action and renders its text as
 * the drag image.
 */
using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using Serilog;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Panel.UI;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using Windows.Graphics.Imaging;
using _talraNo.UI;
using CommunityToolkit.WinUI.UI.Controls;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using ReactiveUI;
using ReactiveUI.Validation.Extensions;
using Windows.ApplicationModel.DataTransfer;
using Windows.System;
using Windows.UI.Core;

namespace _talraNo.Data.Panel.UI
{
    public sealed partial class ActiveCallsPage : ActiveCallsPageReactive
    {
        private readonly ILogger _log;
        private readonly ILocalizationService _localizationService;
        private readonly IPanelDialogTracker _panelDialogTracker;
        private readonly ISettingsService _settingsService;
        private readonly IAsserts _asserts;

        /// <summary>
        /// Remembers which row the context menu's items belong to, so items are kept when the same
        /// row's menu reopens and cleared when another row's menu opens.
        /// </summary>
        private ACallId _contextMenuForItemId;
        /// <summary>
        /// Token source of the latest context-menu setup; it is replaced on each opening so an
        /// older setup still awaiting data is cancelled.
        /// </summary>
        private CancellationTokenSource? tokenSource;

        /// <summary>
        /// Registered as a dependency property so XAML can bind it; the default is Collapsed.
        /// </summary>
        public static readonly DependencyProperty MediumScreenVisibleProperty = DependencyProperty.Register(
            nameof(MediumScreenVisible), typeof(Visibility), typeof(ActiveCallsPage), new(Visibility.Collapsed));

        public Visibility MediumScreenVisible
        {
            get => (Visibility)GetValue(MediumScreenVisibleProperty);
            set => SetValue(MediumScreenVisibleProperty, value);
        }

        public ActiveCallsPage()
        {
            _contextMenuForItemId = ACallId.Empty;
            ViewModel = App.GetReactiveVm<ActiveCallsVM>();
            _log = App.GetService<ILoggerFactory>().Get<ActiveCallsPage>();
            _localizationService = App.GetService<ILocalizationService>();
            _panelDialogTracker = App.GetService<IPanelDialogTracker>();
            _settingsService = App.GetService<ISettingsService>();
            _asserts = App.GetService<IAsserts>();

            // Everything added to subscription lives only while the page is activated and is
            // disposed on deactivation.
            this.WhenActivated(subscription =>
            {
                ViewModel.CallActionsVm.SelectNumberInteraction.HandlePanelNumberSelection(subscription, XamlRoot,
                    (dialog, _, dialogDisposables) => AttachCustomDialogCloseBehavior(dialog, dialogDisposables),
                    _panelDialogTracker);

                // Column widths can only be applied once the grid exists, so restoring waits for
                // its Loaded event.
                CallsDataGrid
                    .LoadedStream()
                    .SwitchMap(_ => LoadColumnsLayout())
                    .Subscribe()
                    .DisposeWith(subscription);

                // Saving runs when the activation subscription is disposed, so it captures the
                // widths the user left; the subscription to the save result is not kept.
                Disposable
                    .Create(() => SaveColumnsLayout().Subscribe())
                    .DisposeWith(subscription);
            });

            // WhenActivated only registers the callback here; it runs after activation, by which
            // time InitializeComponent has created CallsDataGrid.
            InitializeComponent();
        }

        private IObservable<Unit> LoadColumnsLayout()
        {
            return _settingsService
                .Get(SettingsRegistry.PanelCallsColumnSizes)
                .Take(1)
                .Select(sizes =>
                {
                    _asserts.AssertMainThread();
                    // A stored array whose length differs from the column count, for example 4
                    // saved widths for 5 columns, is ignored and the XAML widths stay.
                    if (sizes.Length != CallsDataGrid.Columns.Count)
                    {
                        return Unit.Default;
                    }

                    for (var i = 0; i < CallsDataGrid.Columns.Count; i++)
                    {
                        CallsDataGrid.Columns[i].Width = new DataGridLength(sizes[i]);
                    }

                    return Unit.Default;
                })
                .Catch((Exception e) =>
                {
                    // Any failure, including one while applying widths, is logged and the stored
                    // setting is reset to its default so the next load starts from a known value.
                    _log.Error(e, "Failed to restore data grid layout - reset the layout setting");
                    return _settingsService.RestoreDefault(SettingsRegistry.PanelCallsColumnSizes);
                });
        }

        private IObservable<Unit> SaveColumnsLayout()
        {
            // Defer reads the widths only when subscribed, which is at deactivation, not when the
            // observable is built.
            return Observable.Defer(() =>
            {
                _asserts.AssertMainThread();
                // ActualWidth stores rendered pixel widths, so star or auto sized columns come
                // back as fixed DataGridLength values.
                var sizes = CallsDataGrid.Columns.Select(column => column.ActualWidth).ToArray();
                return _settingsService.Save(SettingsRegistry.PanelCallsColumnSizes, sizes);
            });
        }

        /// <summary>
        /// Hides the number selector once the view model reports its call among the terminated ids;
        /// the subscription lasts as long as dialogDisposables.
        /// </summary>
        private void AttachCustomDialogCloseBehavior(NumberSelectorDialog dialog,
            CompositeDisposable dialogDisposables)
        {
            ViewModel.TerminatedCallIdsStream
                .Subscribe(terminatedCallIds =>
                {
                    if (terminatedCallIds.Contains(dialog.CallId))
                    {
                        dialog.Hide();
                    }
                })
                .DisposeWith(dialogDisposables);
        }

        private async void MenuFlyout_Opening(object sender, object e)
        {
            // Cancels a setup still waiting on a previous opening so its result is not applied
            // after this one.
            tokenSource?.Cancel();
            tokenSource?.Dispose();
            tokenSource = null;
            tokenSource = new CancellationTokenSource();
            // Cancellation from a superseded opening is expected and swallowed; other exceptions
            // are not caught here.
            try
            {
                await SetupContextMenuAsync(sender, tokenSource.Token);
            }
            catch (OperationCanceledException)
            {
            }
        }

        private async Task SetupContextMenuAsync(object sender, CancellationToken token)
        {
            if (ViewModel == null || sender is not MenuFlyout menu)
            {
                return;
            }

            // A target that is not a call item gets its menu hidden instead of showing it empty.
            if (menu.Target.DataContext is not ActiveCallInfoItem activeCallInfo)
            {
                menu.Hide();
                return;
            }

            if (_contextMenuForItemId != activeCallInfo.Id)
            {
                menu.Items.Clear();
                _contextMenuForItemId = activeCallInfo.Id;
            }

            // The disabled loading item appears only when the menu is empty, so a reopened row
            // keeps its earlier items while new data loads.
            if (menu.Items.None())
            {
                var loadingText = _localizationService.GetString("t_Loading/Text");
                menu.Items.Add(new MenuFlyoutItem
                {
                    Text = loadingText,
                    IsEnabled = false,
                });
            }

            // The awaited value is a permission flag, not the items; cancelling token makes ToTask
            // throw OperationCanceledException back to MenuFlyout_Opening.
            var userIsAllowedToInitiateCalls = await ViewModel.GetContextMenuItems(activeCallInfo, false).ToTask(token);
            menu.CallContextActions(ViewModel.CallActionsVm, userIsAllowedToInitiateCalls, _localizationService);
        }

        private async void CallsDataGrid_DragStarting(UIElement sender, DragStartingEventArgs args)
        {
            try
            {
                if (sender is DataGridRow { DataContext: ActiveCallInfoItem activeCallInfoItem } &&
                    ViewModel != null)
                {
                    // The deferral holds the drag until the awaited action and drag image are
                    // ready.
                    var deferral = args.GetDeferral();

                    // Whether Ctrl is held when the drag starts is passed to the view model, which
                    // may return a different action or none.
                    var dragAndDropAction =
                        await ViewModel.GetDragAndDropActions(activeCallInfoItem, IsControlKeyPressed());

                    // Without an action the drag is cancelled, and the deferral must still be
                    // completed.
                    if (dragAndDropAction == null)
                    {
                        args.Cancel = true;
                        deferral.Complete();
                        return;
                    }

                    var textToDisplay = dragAndDropAction.TranslateOption(_localizationService);

                    // The action is stored under the ActiveCallInfoItem key for a drop target to
                    // read back, with Link as the requested operation.
                    args.Data.Properties.Add("ActiveCallInfoItem", dragAndDropAction);
                    args.Data.RequestedOperation = DataPackageOperation.Link;

                    // The text is drawn into a bitmap, and the out dragVisualOffset supplies the
                    // vertical anchor used when setting the drag image.
                    var softwareBitmap = await BitmapUtils
                        .ConvertTextToBitmap(TextToImageSettings.DragAndDropSettings(), out var dragVisualOffset,
                            textToDisplay, dragAndDropAction.Name())
                        .ConvertBitmapToSoftwareBitmapAsync();

                    args.DragUI.SetContentFromSoftwareBitmap(softwareBitmap, new(0, dragVisualOffset));

                    deferral.Complete();
                    deferral = null;
                }
            }
            catch (Exception e)
            {
                // Failures are only logged, because an exception leaving an async void handler
                // would not reach any caller.
                _log.Error(e, "Drag initiation faild");
            }
        }

        private void CallsDataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Pairs with UnloadingRow so a row carries the drag handler only while loaded and
            // never gains it twice.
            e.Row.DragStarting += CallsDataGrid_DragStarting;
        }

        private void CallsDataGrid_UnloadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.DragStarting -= CallsDataGrid_DragStarting;
        }

        private static bool IsControlKeyPressed()
        {
            // Reads the Control key for the current thread at drag start; HasFlag is used because
            // the state may also include Locked alongside Down.
            return InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Control)
                .HasFlag(CoreVirtualKeyStates.Down);
        }
    }
}
