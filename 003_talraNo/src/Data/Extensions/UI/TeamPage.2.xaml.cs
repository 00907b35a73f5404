/*
 * Keeps the search bar's selected index in step with the view model's group filter while the page
 * is active, and opens the dialer for a clicked extension.
 */
using _talraNo.Attributes;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using DynamicData.Binding;
using ReactiveUI;
using System;
using System.Reactive.Disposables;

namespace _talraNo.Data.Extensions.UI;

[Navigate(GoBack = false)]
public sealed partial class TeamPage : ReactiveTeamPage
{
    private readonly INavigationService _navigationService;

    public TeamPage()
    {
        _navigationService = App.GetService<INavigationService>();
        ViewModel = App.GetReactiveVm<TeamPageVm>();
        InitializeComponent();

        // Disposing with the activation set ends the subscription when the page deactivates.
        this.WhenActivated(subscriptions =>
        {
            ViewModel!.WhenValueChanged(vm => vm.GroupFilter)
                .Subscribe(filter =>
                {
                    if (filter is not null)
                    {
                        int index = ViewModel.FilterItemSource.IndexOf(filter);
                        // IndexOf returns -1 when the filter is not in FilterItemSource, so the
                        // selection stays unchanged.
                        if (index != -1)
                            SearchBar.SetSelectedIndex(index);
                    }
                })
                .DisposeWith(subscriptions);
        });
    }

    private void ListView_ItemClick(object sender, Microsoft.UI.Xaml.Controls.ItemClickEventArgs e)
    {
        // Clicked items of any other type are ignored.
        if (e.ClickedItem is ExtensionItem item)
            _navigationService.NavigateToDialer(item.Number, item.Name);
    }
}
