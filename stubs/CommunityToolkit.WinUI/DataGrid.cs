// Stand-in for the toolkit 7.x DataGrid (not served): a ListView whose rows lay out one cell per template column under
// a header row; clicking a header raises Sorting, rows raise LoadingRow/UnloadingRow, row details show per mode.
using System.Collections.ObjectModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;

namespace CommunityToolkit.WinUI.UI.Controls;

public enum DataGridSortDirection
{
    Ascending,
    Descending,
}

public enum DataGridRowDetailsVisibilityMode
{
    Collapsed,
    Visible,
    VisibleWhenSelected,
}

[Windows.Foundation.Metadata.CreateFromString(MethodName = "CommunityToolkit.WinUI.UI.Controls.DataGridLength.Parse")]
public readonly struct DataGridLength
{
    public DataGridLength(double value, GridUnitType unitType = GridUnitType.Pixel)
    {
        Value = value;
        UnitType = unitType;
    }

    public static DataGridLength Auto => new(1, GridUnitType.Auto);

    public double Value { get; }

    public GridUnitType UnitType { get; }

    public bool IsAuto => UnitType == GridUnitType.Auto;

    /// <summary>"Auto", "*", "2*" or a number of pixels.</summary>
    public static DataGridLength Parse(string text)
    {
        text = text.Trim();
        if (text.Equals("Auto", StringComparison.OrdinalIgnoreCase))
        {
            return Auto;
        }
        if (text.EndsWith('*'))
        {
            var factor = text.Length == 1 ? 1 : double.Parse(text[..^1], System.Globalization.CultureInfo.InvariantCulture);
            return new DataGridLength(factor, GridUnitType.Star);
        }
        // Only the Auto, star and pixel forms parse here, whereas the toolkit also accepts
        // SizeToCells and SizeToHeader, which fall through to double.Parse and throw
        // FormatException in this stub.
        return new DataGridLength(double.Parse(text, System.Globalization.CultureInfo.InvariantCulture));
    }

    internal GridLength ToGridLength() => UnitType == GridUnitType.Auto ? GridLength.Auto : new GridLength(Value, UnitType);
}

public abstract class DataGridColumn : DependencyObject
{
    public static readonly DependencyProperty HeaderProperty =
        DependencyProperty.Register(nameof(Header), typeof(object), typeof(DataGridColumn), new PropertyMetadata(null, OnChanged));

    public static readonly DependencyProperty SortDirectionProperty =
        DependencyProperty.Register(nameof(SortDirection), typeof(DataGridSortDirection?), typeof(DataGridColumn), new PropertyMetadata(null, OnChanged));

    public static readonly DependencyProperty WidthProperty =
        DependencyProperty.Register(nameof(Width), typeof(DataGridLength?), typeof(DataGridColumn), new PropertyMetadata(null, OnChanged));

    public static readonly DependencyProperty VisibilityProperty =
        DependencyProperty.Register(nameof(Visibility), typeof(Visibility), typeof(DataGridColumn), new PropertyMetadata(Visibility.Visible, OnChanged));

    public static readonly DependencyProperty TagProperty =
        DependencyProperty.Register(nameof(Tag), typeof(object), typeof(DataGridColumn), new PropertyMetadata(null));

    internal DataGrid Owner { get; set; }

    public object Header
    {
        get => GetValue(HeaderProperty);
        set => SetValue(HeaderProperty, value);
    }

    public DataGridSortDirection? SortDirection
    {
        get => (DataGridSortDirection?)GetValue(SortDirectionProperty);
        set => SetValue(SortDirectionProperty, value);
    }

    public DataGridLength Width
    {
        get => (DataGridLength?)GetValue(WidthProperty) ?? Owner?.ColumnWidth ?? DataGridLength.Auto;
        set => SetValue(WidthProperty, value);
    }

    /// <summary>The width the column takes in the header row's layout (0 before the grid is laid out).</summary>
    public double ActualWidth => Owner?.Header is Grid header ? header.ColumnDefinitions[Owner.Columns.IndexOf(this)].ActualWidth : 0;

    public Visibility Visibility
    {
        get => (Visibility)GetValue(VisibilityProperty);
        set => SetValue(VisibilityProperty, value);
    }

    public object Tag
    {
        get => GetValue(TagProperty);
        set => SetValue(TagProperty, value);
    }

    internal abstract FrameworkElement GenerateElement(object dataItem);

    private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((DataGridColumn)d).Owner?.Relayout();
}

public class DataGridTemplateColumn : DataGridColumn
{
    public static readonly DependencyProperty CellTemplateProperty =
        DependencyProperty.Register(nameof(CellTemplate), typeof(DataTemplate), typeof(DataGridTemplateColumn), new PropertyMetadata(null));

    public DataTemplate CellTemplate
    {
        get => (DataTemplate)GetValue(CellTemplateProperty);
        set => SetValue(CellTemplateProperty, value);
    }

    internal override FrameworkElement GenerateElement(object dataItem) => new ContentPresenter { Content = dataItem, ContentTemplate = CellTemplate };
}

public class DataGridRow : ListViewItem
{
}

public class DataGridRowEventArgs : EventArgs
{
    public DataGridRowEventArgs(DataGridRow row) => Row = row;

    public DataGridRow Row { get; }
}

public class DataGridColumnEventArgs : EventArgs
{
    public DataGridColumnEventArgs(DataGridColumn column) => Column = column;

    public DataGridColumn Column { get; }
}

/// <summary>
/// The toolkit's DataGrid derives from Control, but here it is a ListView, so the column headers go
/// into the list's Header and every selection change rebuilds the header and all realized rows.
/// </summary>
public class DataGrid : ListView
{
    public static readonly DependencyProperty ColumnWidthProperty =
        DependencyProperty.Register(nameof(ColumnWidth), typeof(DataGridLength), typeof(DataGrid), new PropertyMetadata(DataGridLength.Auto, (d, _) => ((DataGrid)d).Relayout()));

    public static readonly DependencyProperty RowDetailsTemplateProperty =
        DependencyProperty.Register(nameof(RowDetailsTemplate), typeof(DataTemplate), typeof(DataGrid), new PropertyMetadata(null, (d, _) => ((DataGrid)d).Relayout()));

    public static readonly DependencyProperty RowDetailsVisibilityModeProperty =
        DependencyProperty.Register(nameof(RowDetailsVisibilityMode), typeof(DataGridRowDetailsVisibilityMode), typeof(DataGrid), new PropertyMetadata(DataGridRowDetailsVisibilityMode.VisibleWhenSelected, (d, _) => ((DataGrid)d).Relayout()));

    private readonly List<DataGridRow> _rows = new();

    public DataGrid()
    {
        var columns = new ObservableCollection<DataGridColumn>();
        columns.CollectionChanged += (_, _) =>
        {
            foreach (var column in columns)
            {
                column.Owner = this;
            }
            Relayout();
        };
        Columns = columns;
        SelectionChanged += (_, _) => Relayout();
    }

    public event EventHandler<DataGridRowEventArgs> LoadingRow;

    public event EventHandler<DataGridRowEventArgs> UnloadingRow;

    public event EventHandler<DataGridColumnEventArgs> Sorting;

    public ObservableCollection<DataGridColumn> Columns { get; }

    /// <summary>
    /// This setting is only stored, never read, and starts false here, whereas the toolkit defaults
    /// it to true and builds columns from the items' properties.
    /// </summary>
    public bool AutoGenerateColumns { get; set; }

    /// <summary>
    /// IsReadOnly and the three freezing settings below are only stored here, so cells are never
    /// editable and nothing is frozen, whereas the toolkit edits cells unless IsReadOnly is set and
    /// freezes columns, headers and row details by these values.
    /// </summary>
    public bool IsReadOnly { get; set; }

    public bool CanUserSortColumns { get; set; } = true;

    public int FrozenColumnCount { get; set; }

    public bool AreColumnHeadersFrozen { get; set; }

    public bool AreRowDetailsFrozen { get; set; }

    public DataGridLength ColumnWidth
    {
        get => (DataGridLength)GetValue(ColumnWidthProperty);
        set => SetValue(ColumnWidthProperty, value);
    }

    public DataTemplate RowDetailsTemplate
    {
        get => (DataTemplate)GetValue(RowDetailsTemplateProperty);
        set => SetValue(RowDetailsTemplateProperty, value);
    }

    public DataGridRowDetailsVisibilityMode RowDetailsVisibilityMode
    {
        get => (DataGridRowDetailsVisibilityMode)GetValue(RowDetailsVisibilityModeProperty);
        set => SetValue(RowDetailsVisibilityModeProperty, value);
    }

    public Style RowStyle
    {
        get => ItemContainerStyle;
        set => ItemContainerStyle = value;
    }

    protected override DependencyObject GetContainerForItemOverride() => new DataGridRow();

    protected override bool IsItemItsOwnContainerOverride(object item) => item is DataGridRow;

    protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
    {
        base.PrepareContainerForItemOverride(element, item);
        var row = (DataGridRow)element;
        row.HorizontalContentAlignment = HorizontalAlignment.Stretch;
        row.DataContext = item;
        _rows.Add(row);
        Fill(row, item);
        LoadingRow?.Invoke(this, new DataGridRowEventArgs(row));
    }

    protected override void ClearContainerForItemOverride(DependencyObject element, object item)
    {
        var row = (DataGridRow)element;
        UnloadingRow?.Invoke(this, new DataGridRowEventArgs(row));
        _rows.Remove(row);
        base.ClearContainerForItemOverride(element, item);
    }

    internal void Relayout()
    {
        Header = CreateHeader();
        foreach (var row in _rows)
        {
            Fill(row, row.DataContext);
        }
    }

    private Grid CreateGrid()
    {
        var grid = new Grid();
        foreach (var column in Columns)
        {
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = column.Visibility == Visibility.Visible ? column.Width.ToGridLength() : new GridLength(0) });
        }
        return grid;
    }

    private Grid CreateHeader()
    {
        var header = CreateGrid();
        for (var i = 0; i < Columns.Count; i++)
        {
            var column = Columns[i];
            var arrow = column.SortDirection switch
            {
                DataGridSortDirection.Ascending => " \u25B2",
                DataGridSortDirection.Descending => " \u25BC",
                _ => string.Empty,
            };
            var cell = new TextBlock { Text = $"{column.Header}{arrow}", Margin = new Thickness(12, 4, 12, 4), Visibility = column.Visibility };
            if (CanUserSortColumns)
            {
                cell.Tapped += (_, _) => Sorting?.Invoke(this, new DataGridColumnEventArgs(column));
            }
            Grid.SetColumn(cell, i);
            header.Children.Add(cell);
        }
        return header;
    }

    private void Fill(DataGridRow row, object item)
    {
        var cells = CreateGrid();
        for (var i = 0; i < Columns.Count; i++)
        {
            var cell = Columns[i].GenerateElement(item);
            cell.Visibility = Columns[i].Visibility;
            Grid.SetColumn(cell, i);
            cells.Children.Add(cell);
        }
        var showDetails = RowDetailsTemplate != null && (RowDetailsVisibilityMode == DataGridRowDetailsVisibilityMode.Visible
            || RowDetailsVisibilityMode == DataGridRowDetailsVisibilityMode.VisibleWhenSelected && row.IsSelected);
        if (!showDetails)
        {
            row.Content = cells;
            return;
        }
        var panel = new StackPanel();
        panel.Children.Add(cells);
        panel.Children.Add(new ContentPresenter { Content = item, ContentTemplate = RowDetailsTemplate });
        row.Content = panel;
    }
}
