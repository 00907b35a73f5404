/*
 * Keeps a debug view's data grid in step with its view model's sort settings. Each time the page
 * is activated, it reapplies the stored sort indicator to the objects grid once that grid loads.
 * Clicking a column header toggles that column's direction, saves the choice to the view model and
 * clears the indicators on the other columns.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.UI;
using CommunityToolkit.WinUI.UI.Controls;
using ReactiveUI;

namespace _talraNo.Util.DebugTools.UI;

public partial class DebugPage : ReactiveDebugPage
{
    public DebugPage()
    {
        InitializeComponent();

        ViewModel = App.GetReactiveVm<DebugPageVm>();

        this.WhenActivated(subscriptions =>
        {
            // Subscribe to the Loaded event of the ObjectsGrid using LoadedStream pattern
            ObjectsGrid.LoadedStream()
                .Subscribe(_ => { 
                    // Set the sort indicator for the sorted column when the ObjectsGrid is loaded
                    ApplySortSettings(ViewModel.SortSettings); 
                })
                .DisposeWith(subscriptions);
        });
    }

    private void CallsDataGrid_Sorting(object sender, DataGridColumnEventArgs e)
    {
        // A column that is unsorted or descending becomes ascending, and an ascending one flips to
        // descending. For example, the first click gives ascending and the second gives
        // descending.
        if (e.Column.SortDirection == null || e.Column.SortDirection == DataGridSortDirection.Descending)
        {
            e.Column.SortDirection = DataGridSortDirection.Ascending;
        }
        else
        {
            e.Column.SortDirection = DataGridSortDirection.Descending;
        }

        var sortDirection = e.Column.SortDirection == DataGridSortDirection.Ascending
            ? SortOrder.Ascending
            : SortOrder.Descending;
        // Each sortable column's Tag must hold a SortByColumn value, or this cast throws.
        var sortBy = (SortByColumn)e.Column.Tag;
        ViewModel.SortSettings = new SortSettings(
            sortBy,
            sortDirection
        );

        // Remove sorting indicators from other columns
        foreach (var dataGridColumn in ((DataGrid)sender).Columns.Where(c => c.Header != e.Column.Header))
        {
            // Columns are matched by header, so another column with an equal header keeps its
            // indicator.
            dataGridColumn.SortDirection = null;
        }
    }

    private static string EmptyIfNegative(int value)
    {
        // A negative value shows as blank. Any other value uses invariant digits, so 5 gives "5"
        // and -1 gives "".
        return value >=0 ? value.ToString(CultureInfo.InvariantCulture) : string.Empty;
    }

    private void ApplySortSettings(SortSettings sortSettings)
    {
        // First throws if no column's Tag equals the stored SortBy.
        ObjectsGrid.Columns.First(column => column.Tag.Equals(sortSettings.SortBy))
            .SortDirection = sortSettings.Order == SortOrder.Ascending
            ? DataGridSortDirection.Ascending
            : DataGridSortDirection.Descending;
    }
}
