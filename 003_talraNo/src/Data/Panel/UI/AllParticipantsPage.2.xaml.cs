/*
 * Page code-behind that takes its localization service and view model from the app, and fills a
 * menu flyout with the view model's call, chat and email actions when the flyout opens.
 */
using Microsoft.UI.Xaml.Controls;
using ReactiveUI;
using _talraNo.Data.Util;

namespace _talraNo.Data.Panel.UI;

public sealed partial class AllParticipantsPage : AllParticipantsPageReactive
{
    private readonly ILocalizationService _locService;

    public AllParticipantsPage()
    {
        _locService = App.GetService<ILocalizationService>();
        ViewModel = App.GetReactiveVm<AllParticipantsPageVM>();
        this.WhenActivated(_ => { });
        InitializeComponent();
    }

    private void MenuFlyout_Opening(object sender, object e)
    {
        // Menu items are set up only when a view model is present and the sender is a MenuFlyout;
        // otherwise the flyout is left as it is.
        if (ViewModel is not null &&
            sender is MenuFlyout menuFlyout)
        {
            AgentContextMenuHelper.SetupMenuItems<AgentDataItem>(_locService, ViewModel.MakeCall, ViewModel.CreateChat, ViewModel.SendEmail, menuFlyout);
        }
    }
}
