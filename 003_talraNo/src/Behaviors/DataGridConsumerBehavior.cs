/*
 * Makes each DataGrid row a drop target for drags whose data package has a property keyed by
 * PropertyId. Rows get their drag handlers as the grid loads them and lose them as it unloads
 * them. During a drag over a row, a matching drag is accepted as a move, and the row enters
 * PointerOver state if HighlightRow is set; leaving the row returns it to Normal. On drop,
 * DroppCommand receives the row's DataContext and the dropped property value.
 */
using CommunityToolkit.WinUI.UI.Behaviors;
using CommunityToolkit.WinUI.UI.Controls;
using Microsoft.UI.Xaml;
using System.Linq;
using System.Windows.Input;

namespace _talraNo.Behaviors;

/// <summary>
/// RowContext is the target row's DataContext; DroppedData is the value found in the drag's
/// property set.
/// </summary>
public record DataGridConsumerBehaviorResult(object RowContext, object DroppedData);

public class DataGridConsumerBehavior : BehaviorBase<DataGrid>
{
    /// <summary>
    /// The key looked up in DataPackageView.Properties. Row_DragOver accepts a drag only when this
    /// key is present.
    /// </summary>
    public static readonly DependencyProperty PropertyIdProperty = DependencyProperty.Register("PropertyId", typeof(string), typeof(DataGridConsumerBehavior), new PropertyMetadata(null));
    public static readonly DependencyProperty HighlightRowProperty = DependencyProperty.Register("HighlightRow", typeof(bool), typeof(DataGridConsumerBehavior), new PropertyMetadata(false));
    public static readonly DependencyProperty DroppCommandProperty = DependencyProperty.Register("DroppCommand", typeof(ICommand), typeof(DataGridConsumerBehavior), new PropertyMetadata(null));

    public string PropertyId
    {
        get => (string)GetValue(PropertyIdProperty);
        set => SetValue(PropertyIdProperty, value);
    }

    public bool HighlightRow
    {
        get => (bool)GetValue(HighlightRowProperty);
        set => SetValue(HighlightRowProperty, value);
    }

    public ICommand DroppCommand
    {
        get => (ICommand)GetValue(DroppCommandProperty);
        set => SetValue(DroppCommandProperty, value);
    }

    protected override void OnAttached()
    {
        AssociatedObject.LoadingRow += AssociatedObject_LoadingRow;
        AssociatedObject.UnloadingRow += AssociatedObject_UnloadingRow;

        base.OnAttached();
    }

    /// <summary>
    /// Removes exactly the handlers that LoadingRow added, so a row that is loaded again does not
    /// end up with them twice.
    /// </summary>
    private void AssociatedObject_UnloadingRow(object? sender, DataGridRowEventArgs e)
    {
        e.Row.DragOver -= Row_DragOver;
        e.Row.Drop -= Row_Drop;
        e.Row.DragLeave -= Row_DragLeave;
    }

    /// <summary>
    /// Resets to Normal on every leave, whether or not HighlightRow is set or the drag was
    /// accepted.
    /// </summary>
    private void Row_DragLeave(object sender, DragEventArgs e)
    {
        if (sender is DataGridRow row)
        {
            VisualStateManager.GoToState(row, "Normal", useTransitions: true);
        }
    }

    private void AssociatedObject_LoadingRow(object? sender, DataGridRowEventArgs e)
    {
        // Without AllowDrop the row would receive no drag or drop events at all.
        e.Row.AllowDrop = true;
        e.Row.DragOver += Row_DragOver;
        e.Row.Drop += Row_Drop;
        e.Row.DragLeave += Row_DragLeave;
    }

    /// <summary>
    /// Nothing runs if the sender is not a DataGridRow or DroppCommand is null.
    /// </summary>
    private void Row_Drop(object sender, DragEventArgs e)
    {
        if (e.DataView?.Properties?.FirstOrDefault(x => x.Key == PropertyId) is { } dpItem)
        {
            if (sender is DataGridRow row)
            {
                DroppCommand?.Execute(new DataGridConsumerBehaviorResult(row.DataContext, dpItem.Value));
            }
        }
    }

    /// <summary>
    /// Setting AcceptedOperation to Move is what lets a Drop reach the row. The overrides hide the
    /// caption but keep the dragged content and glyph visible.
    /// </summary>
    private void Row_DragOver(object sender, DragEventArgs e)
    {
        if (sender is DataGridRow row)
        {
            if (e.DataView != null && e.DataView.Properties.Any(x => x.Key == PropertyId))
            {
                e.DragUIOverride.IsCaptionVisible = false;
                e.DragUIOverride.IsContentVisible = true;
                e.DragUIOverride.IsGlyphVisible = true;
                e.AcceptedOperation = Windows.ApplicationModel.DataTransfer.DataPackageOperation.Move;
                if (HighlightRow)
                {
                    VisualStateManager.GoToState(row, "PointerOver", useTransitions: true);
                }
            }
        }
    }

    protected override void OnDetaching()
    {
        AssociatedObject.LoadingRow -= AssociatedObject_LoadingRow;
        AssociatedObject.UnloadingRow -= AssociatedObject_UnloadingRow;


        base.OnDetaching();
    }
}
