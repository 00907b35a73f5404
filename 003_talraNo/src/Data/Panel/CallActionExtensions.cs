using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Disposables;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using ReactiveUI;
using _talraNo.UI;
using _talraNo.Data.Contacts;
using _talraNo.Data.Util;
using _talraNo.Data.Panel.UI;
using DynamicData;

namespace _talraNo.Data.Panel
{
    public static class CallActionExtensions
    {
        /// <summary>
        /// Opens a number selector titled with the action's text for the action's call. The
        /// registration is disposed together with disposable.
        /// </summary>
        public static void HandleNumberSelection(this IInteraction<ActiveCallAction, InteractionResult<SelectedNumber>> interaction,
                                                 CompositeDisposable disposable, XamlRoot xamlRoot,
                                                 Action<NumberSelectorDialog, ActiveCallAction, CompositeDisposable> attachCustomDialogCloseBehavior)
        {
            interaction.RegisterDialogInteractionHandler(callAction => new NumberSelectorDialog(callAction.Lc.CallId)
                                                                       {
                                                                           XamlRoot = xamlRoot,
                                                                           Title = callAction.Text,
                                                                       },
                                                         dialog => dialog.ViewModel.SelectedNumber,
                                                         attachCustomDialogCloseBehavior)
                        .DisposeWith(disposable);
        }
        
        /// <summary>
        /// Same dialog as HandleNumberSelection, but registered through the panel dialog tracker.
        /// </summary>
        public static void HandlePanelNumberSelection(this IInteraction<ActiveCallAction, InteractionResult<SelectedNumber>> interaction,
                                                 CompositeDisposable disposable, XamlRoot xamlRoot,
                                                 Action<NumberSelectorDialog, ActiveCallAction, CompositeDisposable> attachCustomDialogCloseBehavior,
                                                 IPanelDialogTracker panelDialogTracker)
        {
            interaction.RegisterPanelDialogInteractionHandler(callAction => new NumberSelectorDialog(callAction.Lc.CallId)
                                                                            {
                                                                                XamlRoot = xamlRoot,
                                                                                Title = callAction.Text,
                                                                            },
                                                              dialog => dialog.ViewModel.SelectedNumber,
                                                              attachCustomDialogCloseBehavior,
                                                              panelDialogTracker)
                        .DisposeWith(disposable);
        }

        /// <summary>
        /// Rebuilds the flyout from scratch each time; with null or no actions it shows one
        /// disabled placeholder item instead of an empty menu.
        /// </summary>
        public static void CallContextActions(this MenuFlyout menu, ActiveCallActionsVm viewModel, ActiveCallActions? menuItems, ILocalizationService localizationService)
        {
            menu.Items.Clear();

            if (menuItems == null || menuItems.IsEmpty())
            {
                AddMenuItemNoActions(menu.Items, localizationService);
                return;
            }
            
            CallContextActions(menu.Items, viewModel, menuItems);
        }   
        
        /// <summary>
        /// Submenu variant with the same clear-then-fill rule as the flyout overload.
        /// </summary>
        public static void CallContextActions(this MenuFlyoutSubItem menu, ActiveCallActionsVm viewModel, ActiveCallActions? menuItems, ILocalizationService localizationService)
        {
            menu.Items.Clear();

            if (menuItems == null || menuItems.IsEmpty())
            {
                AddMenuItemNoActions(menu.Items, localizationService);
                return;
            }
            
            CallContextActions(menu.Items, viewModel, menuItems);
        }
        
        /// <summary>
        /// Items are added in a fixed order, and that order is the order shown in the menu. Single
        /// actions appear only when present; Whisper, Transfer and Park are lists and may add
        /// several items or none.
        /// </summary>
        private static void CallContextActions(IList<MenuFlyoutItemBase> items,  ActiveCallActionsVm viewModel, ActiveCallActions menuItems)
        {
            // Pickup
            if (menuItems.Pickup != null)
                AddMenuItem(items, menuItems.Pickup, viewModel.Pickup);

            // Divert
            if (menuItems.Divert != null)
                AddMenuItem(items, menuItems.Divert, viewModel.Divert);

            // Barge In
            if (menuItems.BargeIn != null)
                AddMenuItem(items, menuItems.BargeIn, viewModel.BargeIn);

            // Listen
            if (menuItems.Listen != null)
                AddMenuItem(items, menuItems.Listen, viewModel.Listen);

            // Whisper
            AddMenuItems(items, menuItems.Whisper, viewModel.Whisper);

            // Transfer
            AddMenuItems(items, menuItems.Transfer, viewModel.Transfer);
            
            // Attended Transfer
            if (menuItems.AttendedTransfer != null)
                AddMenuItem(items, menuItems.AttendedTransfer, viewModel.AttendedTransfer);
            
            // Park
            AddMenuItems(items, menuItems.Park, viewModel.Park);

            // Unpark
            if (menuItems.Unpark != null)
                AddMenuItem(items, menuItems.Unpark, viewModel.Unpark);

            // Drop
            if (menuItems.Drop != null)
                AddMenuItem(items, menuItems.Drop, viewModel.Drop);

            // Start Rec
            if (menuItems.StartRecording != null)
                AddMenuItem(items, menuItems.StartRecording, viewModel.StartRec);

            // Stop Rec
            if (menuItems.StopRecording != null)
                AddMenuItem(items, menuItems.StopRecording, viewModel.StopRec);

            // Monitor Quality
            if (menuItems.QualityReport != null)
                AddMenuItem(items, menuItems.QualityReport, viewModel.MonitorQuality);
        }

        /// <summary>
        /// Every entry shares one command and is told apart only by its CommandParameter. A null
        /// list would throw here, since the caller does no null check on these lists.
        /// </summary>
        private static void AddMenuItems(IList<MenuFlyoutItemBase> items, IReadOnlyList<ActiveCallAction> actions, System.Windows.Input.ICommand command)
        {
            foreach (var action in actions)
                AddMenuItem(items, action, command);
        }
        
        /// <summary>
        /// The action itself is passed as CommandParameter, so the view model command receives
        /// which action and call were chosen.
        /// </summary>
        private static void AddMenuItem(IList<MenuFlyoutItemBase> items, ActiveCallAction action, System.Windows.Input.ICommand command)
        {
            items.Add(new MenuFlyoutItem
                      {
                          Text = action.Text,
                          Command = command,
                          CommandParameter = action
                      });
        }

        /// <summary>
        /// Disabled so the placeholder cannot be clicked and runs no command.
        /// </summary>
        private static void AddMenuItemNoActions(IList<MenuFlyoutItemBase> items, ILocalizationService localizationService)
        {
            items.Add(new MenuFlyoutItem
                      {
                          Text = localizationService.GetString("t_NoActionsAvailable/Text"),
                          IsEnabled = false,
                      });
        }
    }
}
