/*
 * Code-behind for a conference menu page: it loads its XAML, registers with an instance counter,
 * and passes a clicked list item's type to the view model's navigation command.
 */
using System;
using System.Windows.Input;
using _talraNo.Attributes;
using Microsoft.UI.Xaml.Controls;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.UI;
using ReactiveUI;

namespace _talraNo.Data.Conferences.UI;

[Navigate(GoBack = false)]
public sealed partial class ConferenceMenuPage
{
    public ConferenceMenuPage()
    {
        InitializeComponent();
        this.InitInstanceCounter<ConferenceMenuPage>(this);
    }

    private void ListView_ItemClick(object sender, ItemClickEventArgs e)
    {
        // Any clicked item that is not a ConferenceMenuItem throws instead of being ignored.
        if (e.ClickedItem is not ConferenceMenuItem item) throw new ArgumentException("Wrong argument type.", nameof(e));
        ViewModel.NavigateToSelectedConferencePage.CheckAndExecute(item.Type);
    }
}

/// <summary>
/// Gives a non-generic name to the reactive page base, fixed to ConferenceVm.
/// </summary>
public class ReactiveConferencePage : BaseSollavexReactivePage<ConferenceVm>;
