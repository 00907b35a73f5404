/*
 * Code-behind for a WinUI page listing active calls, with three jobs: turning divert and transfer
 * requests into number-picker dialogs, building each row's context menu on demand, and preparing
 * drags of call rows. While the page is active, every divert or transfer request runs through
 * SelectNumber, and the chosen Destination invokes the matching view-model command. Menu building
 * is asynchronous and tracked by a shared cancellation source, so reopening a menu abandons the
 * previous load. A drag starts only after the view model supplies a drag action and its text has
 * been rendered into a drag image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using _talraNo.Data.Util;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using ReactiveUI;
using Serilog;

namespace _talraNo.Data.Panel.UI;

public sealed partial class ActiveCallsPage : ActiveCallsPageReactive
{
    /// <summary>
    /// The default is Collapsed, so medium-screen-only content stays hidden until the property is
    /// set.
    /// </summary>
    public static readonly DependencyProperty MediumScreenVisibleProperty =
        DependencyProperty.Register(nameof(MediumScreenVisible), typeof(Visibility), typeof(ActiveCallsPage), new PropertyMetadata(Visibility.Collapsed));

    private readonly ILocalizationService _localizationService;
    private readonly ILogger _log;
    /// <summary>
    /// Belongs to the context-menu load currently in progress; it is replaced on every menu
    /// opening.
    /// </summary>
    private CancellationTokenSource? tokenSource;
    /// <summary>
    /// Id of the row whose actions the shared flyout currently holds, used to decide whether stale
    /// items must be cleared.
    /// </summary>
    private string _contextMenuForItemId = string.Empty;

    public Visibility MediumScreenVisible {
        get => (Visibility)GetValue(MediumScreenVisibleProperty);
        set => SetValue(MediumScreenVisibleProperty, value);
    }

    public ActiveCallsPage()
    {
        ViewModel = App.GetReactiveVm<ActiveCallsVM>();
        _localizationService = App.GetService<ILocalizationService>();
        _log = App.GetService<ILoggerFactory>().Get<ActiveCallsPage>();

        // These subscriptions are disposed on deactivation, so dialogs are only wired while the
        // page is active.
        this.WhenActivated(subscription =>
        {
            ViewModel.ShowDivertDialog.SwitchMap(SelectNumber).InvokeCommand(ViewModel.Divert)
                .DisposeWith(subscription);
            ViewModel.ShowTransferDialog.SwitchMap(SelectNumber).InvokeCommand(ViewModel.Transfer)
                .DisposeWith(subscription);
        });

        InitializeComponent();
    }

    private IObservable<Destination> SelectNumber(ActiveCallAction activeCallAction)
    {
        var dlg = new NumberSelectorDialog()
        {
            XamlRoot = XamlRoot,
            Title = activeCallAction.Text
        };
        // Zip emits only when both a non-empty selected number and the dialog's completion have
        // arrived, so closing without a usable number produces no Destination and no command call.
        return dlg
            .SelectedNumberStream
            .Where(selNum => selNum.Number.IsNotEmpty())
            .Zip(
                Observable.FromAsync(async () => { await dlg.ShowAsync(); }),
                (number, _) => new Destination(activeCallAction, number.Number, number.Vmail)
            );
    }

    /// <summary>
    /// Cancelling the earlier load keeps a slow, outdated result from filling the menu for the
    /// wrong opening; the cancellation exception is expected and swallowed.
    /// </summary>
    private async void MenuFlyout_Opening(object sender, object e)
    {
        tokenSource?.Cancel();
        tokenSource?.Dispose();
        tokenSource = null;
        tokenSource = new CancellationTokenSource();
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
        if (ViewModel == null || sender is not MenuFlyout menu) return;
        var item = menu.Target.DataContext as ActiveCallInfoItem;

        if (item == null)
        {
            menu.Hide();
            return;
        }

        // The same row keeps its previously built items visible while they refresh, whereas a
        // different row's leftovers are cleared.
        if (_contextMenuForItemId != item.Id)
        {
            menu.Items.Clear();
            _contextMenuForItemId = item.Id;
        }

        // A disabled loading entry is shown only when there is nothing to display yet.
        if (menu.Items.None())
        {
            var loadingString = _localizationService.GetString("t_Loading/Text");
            menu.Items.Add(new MenuFlyoutItem() { Text = loadingString, IsEnabled = false });
        }

        // Cancelling the token makes this await throw OperationCanceledException, which ends the
        // method in the Opening handler.
        var actions = await ViewModel.GetContextMenuItems(item).ToTask(token);

        if (actions == null || actions.IsEmpty())
        {
            menu.Hide();
            return;
        }

        // Menu items appear in the order of the checks below, and single actions are skipped when
        // null.
        menu.Items.Clear();
        if (actions.Pickup != null)
        {
            AddMenuItem(menu, actions.Pickup, ViewModel.Pickup);
        }

        if (actions.Divert != null)
        {
            AddMenuItem(menu, actions.Divert, ViewModel.ShowDivertDialog);
        }

        if (actions.BargeIn != null)
        {
            AddMenuItem(menu, actions.BargeIn, ViewModel.BargeIn);
        }

        if (actions.Listen != null)
        {
            AddMenuItem(menu, actions.Listen, ViewModel.Listen);
        }

        // Each entry in these lists becomes its own menu item, and an empty list adds nothing.
        AddMenuItems(menu, actions.Whisper, ViewModel.Whisper);
        AddMenuItems(menu, actions.Transfer, ViewModel.ShowTransferDialog);
        AddMenuItems(menu, actions.Park, ViewModel.Park);

        if (actions.Unpark != null)
        {
            AddMenuItem(menu, actions.Unpark, ViewModel.Unpark);
        }

        if (actions.Drop != null)
        {
            AddMenuItem(menu, actions.Drop, ViewModel.Drop);
        }

        if (actions.StartRecording != null)
        {
            AddMenuItem(menu, actions.StartRecording, ViewModel.StartRec);
        }

        if (actions.StopRecording != null)
        {
            AddMenuItem(menu, actions.StopRecording, ViewModel.StopRec);
        }

        if (actions.QualityReport != null)
        {
            AddMenuItem(menu, actions.QualityReport, ViewModel.MonitorQuality);
        }
    }

    private static void AddMenuItems(MenuFlyout menu, IReadOnlyList<ActiveCallAction> actions,
        System.Windows.Input.ICommand command)
    {
        foreach (var action in actions)
        {
            AddMenuItem(menu, action, command);
        }
    }

    /// <summary>
    /// The action is passed as the command parameter, so divert and transfer commands hand the same
    /// ActiveCallAction to SelectNumber for its dialog title.
    /// </summary>
    private static void AddMenuItem(MenuFlyout menu, ActiveCallAction action, System.Windows.Input.ICommand command)
    {
        menu.Items.Add(new MenuFlyoutItem()
        {
            Text = action.Text,
            Command = command,
            CommandParameter = action,
        });
    }

    /// <summary>
    /// The deferral is taken only after the type checks pass, keeping the drag from proceeding
    /// while the action and image are computed asynchronously.
    /// </summary>
    private async void CallsDataGrid_DragStarting(UIElement sender, DragStartingEventArgs args)
    {
        try
        {
            if (sender is not CommunityToolkit.WinUI.UI.Controls.DataGridRow row ||
                row.DataContext is not ActiveCallInfoItem item || ViewModel == null) return;

            var deferral = args.GetDeferral();

            var dragAction = await ViewModel.GetDragAndDropActions(item);

            // Without a drag action the drag is cancelled, and the deferral must still be
            // completed.
            if (dragAction == null)
            {
                args.Cancel = true;
                deferral.Complete();
                return;
            }

            var canTransferTranslate = dragAction.TranslateOption(_localizationService);

            // The drag package carries the drag action under this key and requests a Move
            // operation.
            args.Data.Properties.Add("ActiveCallInfoItem", dragAction);
            args.Data.RequestedOperation = Windows.ApplicationModel.DataTransfer.DataPackageOperation.Move;

            var bitmap = BitmapUtils.ConvertTextToBitmap(TextToImageSettings.DragAndDropSettings(),
                out var offset, canTransferTranslate, dragAction.Name());
            var softBitmap = await BitmapUtils.ConvertBitmapToSoftwareBitmapAsync(bitmap);

            // The offset returned by the bitmap conversion becomes the vertical anchor of the drag
            // image.
            args.DragUI.SetContentFromSoftwareBitmap(softBitmap, new(0, offset));
            deferral.Complete();
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Drag initiation faild");
        }
    }

    /// <summary>
    /// Handlers are attached when a row loads and detached when it unloads, so a reused row never
    /// holds two subscriptions.
    /// </summary>
    private void CallsDataGrid_LoadingRow(object? sender, CommunityToolkit.WinUI.UI.Controls.DataGridRowEventArgs e)
    {
        e.Row.DragStarting += CallsDataGrid_DragStarting;
    }

    private void CallsDataGrid_UnloadingRow(object? sender, CommunityToolkit.WinUI.UI.Controls.DataGridRowEventArgs e)
    {
        e.Row.DragStarting -= CallsDataGrid_DragStarting;
    }
}
