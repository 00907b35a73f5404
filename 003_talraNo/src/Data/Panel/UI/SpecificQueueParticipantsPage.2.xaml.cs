/*
 * Code-behind for a page that shows queue participants. The constructor resolves a scheduler
 * provider, a localization service and the page's view model from App. While the page is active,
 * the view model's error message stream is routed to in-app popup notifications. Context menus get
 * call, chat and email actions when they open, and each link toggle is wired to the view model's
 * agent-status command on its first load.
 */
using _talraNo.Behaviors;
using _talraNo.Controls;
using _talraNo.Data.Util;

using CommunityToolkit.WinUI.UI.Controls;

using DynamicData;

using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;

using ReactiveUI;
using ReactiveUI.WinUI;
using ReactiveUI.Fody.Helpers;

using System.Reactive.Linq;
using System.Reactive.Disposables;

using WinRT;
using _talraNo.Convertors;

namespace _talraNo.Data.Panel.UI;

public sealed partial class SpecificQueueParticipantsPage : SpecificQueueParticipantsPageReactive
{
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ILocalizationService _localizationService;

    /// <summary>
    /// Starts as Collapsed until something sets it. Because it is a dependency property, XAML can
    /// bind to it or style it.
    /// </summary>
    public static readonly DependencyProperty LargeScreenVisibleProperty =
        DependencyProperty.Register(
            nameof(LargeScreenVisible),  // Property name - must match the property name
            typeof(Visibility),          // Property type - the type of the property
            typeof(SpecificQueueParticipantsPage),           // Owner type - the class that owns this property
            new PropertyMetadata(Visibility.Collapsed)  // Optional: Default value
        );

    public Visibility LargeScreenVisible
    {
        get => (Visibility)GetValue(LargeScreenVisibleProperty);
        set => SetValue(LargeScreenVisibleProperty, value);
    }

    public SpecificQueueParticipantsPage()
    {
        InitializeComponent();

        _schedulerProvider = App.GetService<ISchedulerProvider>();
        _localizationService = App.GetService<ILocalizationService>();


        // The view model is assigned before activation, because the activation handler reads
        // ViewModel.ExtensionActionsVm.
        ViewModel = App.GetReactiveVm<SpecificQueueParticipantsPageVm>();
        this.WhenActivated(RegisterNotificationHandler);

    }


    private void RegisterNotificationHandler(CompositeDisposable subscriptions)
    {
        // The subscription is disposed when the page deactivates, so activating again registers a
        // new handler instead of adding a second one.
        InAppNotification.RegisterInAppNotificationHandler(
            ViewModel.ExtensionActionsVm.ErrorMessageStream, PopupNotifier.NotificationQueue, _schedulerProvider
            ).DisposeWith(subscriptions);
    }

    private void MenuFlyout_Opening(object sender, object e)
    {
        // The helper runs on every opening, but only when a view model exists and the sender is a
        // MenuFlyout.
        if (ViewModel is null)
            return;
        if (sender is not MenuFlyout menuFlyout)
            return;
        AgentContextMenuHelper.SetupMenuItems<QueueAgentStatusItem>(_localizationService,
            ViewModel.ExtensionActionsVm.MakeCall,
            ViewModel.ExtensionActionsVm.CreateChat,
            ViewModel.ExtensionActionsVm.SendEmail,
            menuFlyout
            );

    }

    private void LinkToggle_Loaded(object sender, RoutedEventArgs e)
    {
        // The direct cast throws if this handler is attached to anything other than a LinkToggle.
        var toggle = (LinkToggle)sender;
        toggle.Toggle = ViewModel.ChangeAgentStatus;
        // Removing the handler means the toggle is wired only on its first Loaded event, not again
        // when it re-enters the visual tree.
        toggle.Loaded -= LinkToggle_Loaded;
    }
}
