/*
 * A WinUI page for a queue's participants that gets its localization service and reactive view
 * model from App. Each time an agent's context menu opens, it fills the menu with call, chat and
 * email actions tied to the view model. A LargeScreenVisible dependency property lets bindings
 * show or hide content, and it starts out collapsed.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using ReactiveUI;
using _talraNo.Data.Util;

namespace _talraNo.Data.Panel.UI;

public sealed partial class SpecificQueueParticipantsPage : SpecificQueueParticipantsPageReactive
{
    private readonly ILocalizationService _localizationService;

    public Visibility LargeScreenVisible
    {
        get => (Visibility)GetValue(LargeScreenVisibleProperty);
        set => SetValue(LargeScreenVisibleProperty, value);
    }

    public SpecificQueueParticipantsPage()
    {
        _localizationService = App.GetService<ILocalizationService>();

        ViewModel = App.GetReactiveVm<SpecificQueueParticipantsPageVm>();

        this.WhenActivated(_ =>
        {

        });

        InitializeComponent();
    }

    private void MenuFlyout_Opening(object sender, object e)
    {
        // If there is no view model yet, or the sender is not a MenuFlyout, the menu opens without
        // being filled.
        if (ViewModel == null || sender is not MenuFlyout flyout)
        {
            return;
        }

        AgentContextMenuHelper.SetupMenuItems<QueueAgentStatusItem>(
            _localizationService,
            ViewModel.MakeCall,
            ViewModel.CreateChat,
            ViewModel.SendEmail,
            flyout);
    }

    /// <summary>
    /// Unless it is set, the page reports Collapsed.
    /// </summary>
    public static readonly DependencyProperty LargeScreenVisibleProperty = DependencyProperty.Register(
        nameof(LargeScreenVisible),
        typeof(Visibility),
        typeof(SpecificQueueParticipantsPage),
        new PropertyMetadata(Visibility.Collapsed));
}
