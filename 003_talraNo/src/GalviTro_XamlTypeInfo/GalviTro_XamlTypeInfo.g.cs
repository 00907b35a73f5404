#pragma warning disable 1591

#nullable enable
namespace _talraNo.GalviTro_XamlTypeInfo
{
    internal partial class XamlTypeInfoProvider
    {
        private void set_428_DataGrid_ColumnWidth(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).ColumnWidth = (global::CommunityToolkit.WinUI.UI.Controls.DataGridLength)Value;
        }
        private object get_429_DataGrid_DataFetchSize(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.DataFetchSize);
        }
        private void set_429_DataGrid_DataFetchSize(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).DataFetchSize = (double)Value;
        }
        private object get_430_DataGrid_DragIndicatorStyle(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.DragIndicatorStyle);
        }
        private void set_430_DataGrid_DragIndicatorStyle(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).DragIndicatorStyle = (global::Microsoft.UI.Xaml.Style)Value;
        }
        private object get_431_DataGrid_DropLocationIndicatorStyle(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.DropLocationIndicatorStyle);
        }
        private void set_431_DataGrid_DropLocationIndicatorStyle(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).DropLocationIndicatorStyle = (global::Microsoft.UI.Xaml.Style)Value;
        }
        private object get_432_DataGrid_FrozenColumnCount(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.FrozenColumnCount);
        }
        private void set_432_DataGrid_FrozenColumnCount(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).FrozenColumnCount = (int)Value;
        }
        private object get_433_DataGrid_GridLinesVisibility(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.GridLinesVisibility);
        }
        private void set_433_DataGrid_GridLinesVisibility(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).GridLinesVisibility = (global::CommunityToolkit.WinUI.UI.Controls.DataGridGridLinesVisibility)Value;
        }
        private object get_434_DataGrid_HeadersVisibility(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.HeadersVisibility);
        }
        private void set_434_DataGrid_HeadersVisibility(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).HeadersVisibility = (global::CommunityToolkit.WinUI.UI.Controls.DataGridHeadersVisibility)Value;
        }
        private object get_435_DataGrid_HorizontalGridLinesBrush(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.HorizontalGridLinesBrush);
        }
        private void set_435_DataGrid_HorizontalGridLinesBrush(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).HorizontalGridLinesBrush = (global::Microsoft.UI.Xaml.Media.Brush)Value;
        }
        private object get_436_DataGrid_HorizontalScrollBarVisibility(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.HorizontalScrollBarVisibility);
        }
        private void set_436_DataGrid_HorizontalScrollBarVisibility(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).HorizontalScrollBarVisibility = (global::Microsoft.UI.Xaml.Controls.ScrollBarVisibility)Value;
        }
        private object get_437_DataGrid_IsReadOnly(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.IsReadOnly);
        }
        private void set_437_DataGrid_IsReadOnly(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).IsReadOnly = (bool)Value;
        }
        private object get_438_DataGrid_IsValid(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.IsValid);
        }
        private object get_439_DataGrid_IncrementalLoadingThreshold(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.IncrementalLoadingThreshold);
        }
        private void set_439_DataGrid_IncrementalLoadingThreshold(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).IncrementalLoadingThreshold = (double)Value;
        }
        private object get_440_DataGrid_IncrementalLoadingTrigger(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.IncrementalLoadingTrigger);
        }
        private void set_440_DataGrid_IncrementalLoadingTrigger(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).IncrementalLoadingTrigger = (global::Microsoft.UI.Xaml.Controls.IncrementalLoadingTrigger)Value;
        }
        private object get_441_DataGrid_MaxColumnWidth(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.MaxColumnWidth);
        }
        private void set_441_DataGrid_MaxColumnWidth(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).MaxColumnWidth = (double)Value;
        }
        private object get_442_DataGrid_MinColumnWidth(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.MinColumnWidth);
        }
        private void set_442_DataGrid_MinColumnWidth(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).MinColumnWidth = (double)Value;
        }
        private object get_443_DataGrid_RowBackground(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.RowBackground);
        }
        private void set_443_DataGrid_RowBackground(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).RowBackground = (global::Microsoft.UI.Xaml.Media.Brush)Value;
        }
        private object get_444_DataGrid_RowForeground(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.RowForeground);
        }
        private void set_444_DataGrid_RowForeground(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).RowForeground = (global::Microsoft.UI.Xaml.Media.Brush)Value;
        }
        private object get_445_DataGrid_RowHeight(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.RowHeight);
        }
        private void set_445_DataGrid_RowHeight(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).RowHeight = (double)Value;
        }
        private object get_446_DataGrid_RowHeaderWidth(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.RowHeaderWidth);
        }
        private void set_446_DataGrid_RowHeaderWidth(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).RowHeaderWidth = (double)Value;
        }
        private object get_447_DataGrid_RowHeaderStyle(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.RowHeaderStyle);
        }
        private void set_447_DataGrid_RowHeaderStyle(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).RowHeaderStyle = (global::Microsoft.UI.Xaml.Style)Value;
        }
        private object get_448_DataGrid_SelectionMode(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.SelectionMode);
        }
        private void set_448_DataGrid_SelectionMode(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).SelectionMode = (global::CommunityToolkit.WinUI.UI.Controls.DataGridSelectionMode)Value;
        }
        private object get_449_DataGrid_SelectedIndex(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.SelectedIndex);
        }
        private void set_449_DataGrid_SelectedIndex(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).SelectedIndex = (int)Value;
        }
        private object get_450_DataGrid_SelectedItem(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.SelectedItem);
        }
        private void set_450_DataGrid_SelectedItem(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).SelectedItem = (object)Value;
        }
        private object get_451_DataGrid_VerticalGridLinesBrush(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.VerticalGridLinesBrush);
        }
        private void set_451_DataGrid_VerticalGridLinesBrush(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).VerticalGridLinesBrush = (global::Microsoft.UI.Xaml.Media.Brush)Value;
        }
        private object get_452_DataGrid_VerticalScrollBarVisibility(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.VerticalScrollBarVisibility);
        }
        private void set_452_DataGrid_VerticalScrollBarVisibility(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).VerticalScrollBarVisibility = (global::Microsoft.UI.Xaml.Controls.ScrollBarVisibility)Value;
        }
        private object get_453_DataGrid_CurrentColumn(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.CurrentColumn);
        }
        private void set_453_DataGrid_CurrentColumn(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).CurrentColumn = (global::CommunityToolkit.WinUI.UI.Controls.DataGridColumn)Value;
        }
        private object get_454_DataGrid_RowGroupHeaderPropertyNameAlternative(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.RowGroupHeaderPropertyNameAlternative);
        }
        private void set_454_DataGrid_RowGroupHeaderPropertyNameAlternative(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance).RowGroupHeaderPropertyNameAlternative = (string)Value;
        }
        private object get_455_DataGrid_RowGroupHeaderStyles(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.RowGroupHeaderStyles);
        }
        private object get_456_DataGrid_SelectedItems(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGrid that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGrid)instance);
            return (object)(that.SelectedItems);
        }
        private object get_457_DataGridRow_DetailsTemplate(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGridRow that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGridRow)instance);
            return (object)(that.DetailsTemplate);
        }
        private void set_457_DataGridRow_DetailsTemplate(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGridRow)instance).DetailsTemplate = (global::Microsoft.UI.Xaml.DataTemplate)Value;
        }
        private object get_458_DataGridRow_DetailsVisibility(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGridRow that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGridRow)instance);
            return (object)(that.DetailsVisibility);
        }
        private void set_458_DataGridRow_DetailsVisibility(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGridRow)instance).DetailsVisibility = (global::Microsoft.UI.Xaml.Visibility)Value;
        }
        private object get_459_DataGridRow_Header(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGridRow that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGridRow)instance);
            return (object)(that.Header);
        }
        private void set_459_DataGridRow_Header(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGridRow)instance).Header = (object)Value;
        }
        private object get_460_DataGridRow_HeaderStyle(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGridRow that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGridRow)instance);
            return (object)(that.HeaderStyle);
        }
        private void set_460_DataGridRow_HeaderStyle(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGridRow)instance).HeaderStyle = (global::Microsoft.UI.Xaml.Style)Value;
        }
        private object get_461_DataGridRow_IsValid(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGridRow that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGridRow)instance);
            return (object)(that.IsValid);
        }
        private object get_462_DataGridTemplateColumn_CellTemplate(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGridTemplateColumn that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGridTemplateColumn)instance);
            return (object)(that.CellTemplate);
        }
        private void set_462_DataGridTemplateColumn_CellTemplate(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGridTemplateColumn)instance).CellTemplate = (global::Microsoft.UI.Xaml.DataTemplate)Value;
        }
        private object get_463_DataGridTemplateColumn_CellEditingTemplate(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.DataGridTemplateColumn that = ((global::CommunityToolkit.WinUI.UI.Controls.DataGridTemplateColumn)instance);
            return (object)(that.CellEditingTemplate);
        }
        private void set_463_DataGridTemplateColumn_CellEditingTemplate(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.DataGridTemplateColumn)instance).CellEditingTemplate = (global::Microsoft.UI.Xaml.DataTemplate)Value;
        }
        private object get_464_CallInfoStatusControl_CallState(object instance)
        {
            global::_talraNo.Data.Panel.UI.CallInfoStatusControl that = ((global::_talraNo.Data.Panel.UI.CallInfoStatusControl)instance);
            return (object)(that.CallState);
        }
        private void set_464_CallInfoStatusControl_CallState(object instance, object Value)
        {
            ((global::_talraNo.Data.Panel.UI.CallInfoStatusControl)instance).CallState = (object)Value;
        }
        private object get_465_ActiveCallsPage_MediumScreenVisible(object instance)
        {
            global::_talraNo.Data.Panel.UI.ActiveCallsPage that = ((global::_talraNo.Data.Panel.UI.ActiveCallsPage)instance);
            return (object)(that.MediumScreenVisible);
        }
        private void set_465_ActiveCallsPage_MediumScreenVisible(object instance, object Value)
        {
            ((global::_talraNo.Data.Panel.UI.ActiveCallsPage)instance).MediumScreenVisible = (global::Microsoft.UI.Xaml.Visibility)Value;
        }
        private object get_466_ReactivePage_BindingRoot(object instance)
        {
            global::ReactiveUI.ReactivePage<global::_talraNo.Data.Panel.UI.AllParticipantsPageVM> that = ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Panel.UI.AllParticipantsPageVM>)instance);
            return (object)(that.BindingRoot);
        }
        private object get_467_ReactivePage_ViewModel(object instance)
        {
            global::ReactiveUI.ReactivePage<global::_talraNo.Data.Panel.UI.AllParticipantsPageVM> that = ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Panel.UI.AllParticipantsPageVM>)instance);
            return (object)(that.ViewModel);
        }
        private void set_467_ReactivePage_ViewModel(object instance, object Value)
        {
            ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Panel.UI.AllParticipantsPageVM>)instance).ViewModel = (global::_talraNo.Data.Panel.UI.AllParticipantsPageVM)Value;
        }
        private object get_468_QueueStatistic_QueueStatisctic(object instance)
        {
            global::_talraNo.Data.Panel.UI.QueueStatistic that = ((global::_talraNo.Data.Panel.UI.QueueStatistic)instance);
            return (object)(that.QueueStatisctic);
        }
        private void set_468_QueueStatistic_QueueStatisctic(object instance, object Value)
        {
            ((global::_talraNo.Data.Panel.UI.QueueStatistic)instance).QueueStatisctic = (global::_talraNo.Data.Panel.QueueStatisticItem)Value;
        }
        private object get_469_DataGridConsumerBehavior_PropertyId(object instance)
        {
            global::_talraNo.Behaviors.DataGridConsumerBehavior that = ((global::_talraNo.Behaviors.DataGridConsumerBehavior)instance);
            return (object)(that.PropertyId);
        }
        private void set_469_DataGridConsumerBehavior_PropertyId(object instance, object Value)
        {
            ((global::_talraNo.Behaviors.DataGridConsumerBehavior)instance).PropertyId = (string)Value;
        }
        private object get_470_DataGridConsumerBehavior_DroppCommand(object instance)
        {
            global::_talraNo.Behaviors.DataGridConsumerBehavior that = ((global::_talraNo.Behaviors.DataGridConsumerBehavior)instance);
            return (object)(that.DroppCommand);
        }
        private void set_470_DataGridConsumerBehavior_DroppCommand(object instance, object Value)
        {
            ((global::_talraNo.Behaviors.DataGridConsumerBehavior)instance).DroppCommand = (global::System.Windows.Input.ICommand)Value;
        }
        private object get_471_DataGridConsumerBehavior_HighlightRow(object instance)
        {
            global::_talraNo.Behaviors.DataGridConsumerBehavior that = ((global::_talraNo.Behaviors.DataGridConsumerBehavior)instance);
            return (object)(that.HighlightRow);
        }
        private void set_471_DataGridConsumerBehavior_HighlightRow(object instance, object Value)
        {
            ((global::_talraNo.Behaviors.DataGridConsumerBehavior)instance).HighlightRow = (bool)Value;
        }
        private object get_472_Behavior_AssociatedObject(object instance)
        {
            global::Microsoft.Xaml.Interactivity.Behavior<global::CommunityToolkit.WinUI.UI.Controls.DataGrid> that = ((global::Microsoft.Xaml.Interactivity.Behavior<global::CommunityToolkit.WinUI.UI.Controls.DataGrid>)instance);
            return (object)(that.AssociatedObject);
        }
        private object get_473_ProgressRing_IsActive(object instance)
        {
            global::Microsoft.UI.Xaml.Controls.ProgressRing that = ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance);
            return (object)(that.IsActive);
        }
        private void set_473_ProgressRing_IsActive(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).IsActive = (bool)Value;
        }
        private object get_474_ProgressRing_IsIndeterminate(object instance)
        {
            global::Microsoft.UI.Xaml.Controls.ProgressRing that = ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance);
            return (object)(that.IsIndeterminate);
        }
        private void set_474_ProgressRing_IsIndeterminate(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).IsIndeterminate = (bool)Value;
        }
        private object get_475_ProgressRing_Maximum(object instance)
        {
            global::Microsoft.UI.Xaml.Controls.ProgressRing that = ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance);
            return (object)(that.Maximum);
        }
        private void set_475_ProgressRing_Maximum(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Maximum = (double)Value;
        }
        private object get_476_ProgressRing_Minimum(object instance)
        {
            global::Microsoft.UI.Xaml.Controls.ProgressRing that = ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance);
            return (object)(that.Minimum);
        }
        private void set_476_ProgressRing_Minimum(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Minimum = (double)Value;
        }
        private object get_477_ProgressRing_TemplateSettings(object instance)
        {
            global::Microsoft.UI.Xaml.Controls.ProgressRing that = ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance);
            return (object)(that.TemplateSettings);
        }
        private object get_478_ProgressRing_Value(object instance)
        {
            global::Microsoft.UI.Xaml.Controls.ProgressRing that = ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance);
            return (object)(that.Value);
        }
        private void set_478_ProgressRing_Value(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Value = (double)Value;
        }
        private object get_479_DataGridColumnHeader_SeparatorBrush(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.Primitives.DataGridColumnHeader that = ((global::CommunityToolkit.WinUI.UI.Controls.Primitives.DataGridColumnHeader)instance);
            return (object)(that.SeparatorBrush);
        }
        private void set_479_DataGridColumnHeader_SeparatorBrush(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.Primitives.DataGridColumnHeader)instance).SeparatorBrush = (global::Microsoft.UI.Xaml.Media.Brush)Value;
        }
        private object get_480_DataGridColumnHeader_SeparatorVisibility(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.Primitives.DataGridColumnHeader that = ((global::CommunityToolkit.WinUI.UI.Controls.Primitives.DataGridColumnHeader)instance);
            return (object)(that.SeparatorVisibility);
        }
        private void set_480_DataGridColumnHeader_SeparatorVisibility(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.Primitives.DataGridColumnHeader)instance).SeparatorVisibility = (global::Microsoft.UI.Xaml.Visibility)Value;
        }
        private object get_481_DataGridFrozenGrid_IsFrozen(object instance)
        {
            return (object)(global::CommunityToolkit.WinUI.UI.Controls.Primitives.DataGridFrozenGrid.GetIsFrozen((global::Microsoft.UI.Xaml.DependencyObject)instance));
        }
        private void set_481_DataGridFrozenGrid_IsFrozen(object instance, object Value)
        {
            global::CommunityToolkit.WinUI.UI.Controls.Primitives.DataGridFrozenGrid.SetIsFrozen((global::Microsoft.UI.Xaml.DependencyObject)instance, (bool)Value);
        }
        private object get_482_DataGridRowHeader_SeparatorBrush(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.Primitives.DataGridRowHeader that = ((global::CommunityToolkit.WinUI.UI.Controls.Primitives.DataGridRowHeader)instance);
            return (object)(that.SeparatorBrush);
        }
        private void set_482_DataGridRowHeader_SeparatorBrush(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.Primitives.DataGridRowHeader)instance).SeparatorBrush = (global::Microsoft.UI.Xaml.Media.Brush)Value;
        }
        private object get_483_DataGridRowHeader_SeparatorVisibility(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.Primitives.DataGridRowHeader that = ((global::CommunityToolkit.WinUI.UI.Controls.Primitives.DataGridRowHeader)instance);
            return (object)(that.SeparatorVisibility);
        }
        private void set_483_DataGridRowHeader_SeparatorVisibility(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.Primitives.DataGridRowHeader)instance).SeparatorVisibility = (global::Microsoft.UI.Xaml.Visibility)Value;
        }
        private object get_484_DataGridDetailsPresenter_ContentHeight(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.Primitives.DataGridDetailsPresenter that = ((global::CommunityToolkit.WinUI.UI.Controls.Primitives.DataGridDetailsPresenter)instance);
            return (object)(that.ContentHeight);
        }
        private void set_484_DataGridDetailsPresenter_ContentHeight(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.Primitives.DataGridDetailsPresenter)instance).ContentHeight = (double)Value;
        }
        private object get_485_WindowEx_WindowContent(object instance)
        {
            global::WinUIEx.WindowEx that = ((global::WinUIEx.WindowEx)instance);
            return (object)(that.WindowContent);
        }
        private void set_485_WindowEx_WindowContent(object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).WindowContent = Value;
        }
        private object get_486_WindowEx_MinWidth(object instance)
        {
            global::WinUIEx.WindowEx that = ((global::WinUIEx.WindowEx)instance);
            return (object)(that.MinWidth);
        }
        private void set_486_WindowEx_MinWidth(object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).MinWidth = (double)Value;
        }
        private object get_487_WindowEx_MinHeight(object instance)
        {
            global::WinUIEx.WindowEx that = ((global::WinUIEx.WindowEx)instance);
            return (object)(that.MinHeight);
        }
        private void set_487_WindowEx_MinHeight(object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).MinHeight = (double)Value;
        }
        private object get_488_WindowEx_Width(object instance)
        {
            global::WinUIEx.WindowEx that = ((global::WinUIEx.WindowEx)instance);
            return (object)(that.Width);
        }
        private void set_488_WindowEx_Width(object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).Width = (double)Value;
        }
        private object get_489_WindowEx_Height(object instance)
        {
            global::WinUIEx.WindowEx that = ((global::WinUIEx.WindowEx)instance);
            return (object)(that.Height);
        }
        private void set_489_WindowEx_Height(object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).Height = (double)Value;
        }
        private object get_490_WindowEx_Title(object instance)
        {
            global::WinUIEx.WindowEx that = ((global::WinUIEx.WindowEx)instance);
            return (object)(that.Title);
        }
        private void set_490_WindowEx_Title(object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).Title = (string)Value;
        }
        private object get_491_WindowEx_IsResizable(object instance)
        {
            global::WinUIEx.WindowEx that = ((global::WinUIEx.WindowEx)instance);
            return (object)(that.IsResizable);
        }
        private void set_491_WindowEx_IsResizable(object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).IsResizable = (bool)Value;
        }
        private object get_492_WindowEx_IsMaximizable(object instance)
        {
            global::WinUIEx.WindowEx that = ((global::WinUIEx.WindowEx)instance);
            return (object)(that.IsMaximizable);
        }
        private void set_492_WindowEx_IsMaximizable(object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).IsMaximizable = (bool)Value;
        }
        private object get_493_WindowEx_IsMinimizable(object instance)
        {
            global::WinUIEx.WindowEx that = ((global::WinUIEx.WindowEx)instance);
            return (object)(that.IsMinimizable);
        }
        private void set_493_WindowEx_IsMinimizable(object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).IsMinimizable = (bool)Value;
        }
        private object get_494_WindowEx_AppWindow(object instance)
        {
            global::WinUIEx.WindowEx that = ((global::WinUIEx.WindowEx)instance);
            return (object)(that.AppWindow);
        }
        private object get_495_WindowEx_TaskBarIcon(object instance)
        {
            global::WinUIEx.WindowEx that = ((global::WinUIEx.WindowEx)instance);
            return (object)(that.TaskBarIcon);
        }
        private void set_495_WindowEx_TaskBarIcon(object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).TaskBarIcon = (global::WinUIEx.Icon)Value;
        }
        private object get_496_WindowEx_PersistenceId(object instance)
        {
            global::WinUIEx.WindowEx that = ((global::WinUIEx.WindowEx)instance);
            return (object)(that.PersistenceId);
        }
        private void set_496_WindowEx_PersistenceId(object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).PersistenceId = (string)Value;
        }
        private object get_497_WindowEx_IsTitleBarVisible(object instance)
        {
            global::WinUIEx.WindowEx that = ((global::WinUIEx.WindowEx)instance);
            return (object)(that.IsTitleBarVisible);
        }
        private void set_497_WindowEx_IsTitleBarVisible(object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).IsTitleBarVisible = (bool)Value;
        }
        private object get_498_WindowEx_WindowState(object instance)
        {
            global::WinUIEx.WindowEx that = ((global::WinUIEx.WindowEx)instance);
            return (object)(that.WindowState);
        }
        private void set_498_WindowEx_WindowState(object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).WindowState = (global::WinUIEx.WindowState)Value;
        }
        private object get_499_WindowEx_IsShownInSwitchers(object instance)
        {
            global::WinUIEx.WindowEx that = ((global::WinUIEx.WindowEx)instance);
            return (object)(that.IsShownInSwitchers);
        }
        private void set_499_WindowEx_IsShownInSwitchers(object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).IsShownInSwitchers = (bool)Value;
        }
        private object get_500_WindowEx_IsAlwaysOnTop(object instance)
        {
            global::WinUIEx.WindowEx that = ((global::WinUIEx.WindowEx)instance);
            return (object)(that.IsAlwaysOnTop);
        }
        private void set_500_WindowEx_IsAlwaysOnTop(object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).IsAlwaysOnTop = (bool)Value;
        }
        private object get_501_WindowEx_Presenter(object instance)
        {
            global::WinUIEx.WindowEx that = ((global::WinUIEx.WindowEx)instance);
            return (object)(that.Presenter);
        }
        private object get_502_WindowEx_PresenterKind(object instance)
        {
            global::WinUIEx.WindowEx that = ((global::WinUIEx.WindowEx)instance);
            return (object)(that.PresenterKind);
        }
        private void set_502_WindowEx_PresenterKind(object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).PresenterKind = (global::Microsoft.UI.Windowing.AppWindowPresenterKind)Value;
        }
        private object get_503_WindowEx_MaxWidth(object instance)
        {
            global::WinUIEx.WindowEx that = ((global::WinUIEx.WindowEx)instance);
            return (object)(that.MaxWidth);
        }
        private void set_503_WindowEx_MaxWidth(object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).MaxWidth = (double)Value;
        }
        private object get_504_WindowEx_MaxHeight(object instance)
        {
            global::WinUIEx.WindowEx that = ((global::WinUIEx.WindowEx)instance);
            return (object)(that.MaxHeight);
        }
        private void set_504_WindowEx_MaxHeight(object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).MaxHeight = (double)Value;
        }
        private object get_505_WindowEx_Backdrop(object instance)
        {
            global::WinUIEx.WindowEx that = ((global::WinUIEx.WindowEx)instance);
            return (object)(that.Backdrop);
        }
        private void set_505_WindowEx_Backdrop(object instance, object Value)
        {
            ((global::WinUIEx.WindowEx)instance).Backdrop = (global::WinUIEx.SystemBackdrop)Value;
        }
        private object get_506_ReactiveContentDialog_ViewModel(object instance)
        {
            global::_talraNo.Controls.ReactiveContentDialog<global::_talraNo.Data.Contacts.NumberSelectorVm> that = ((global::_talraNo.Controls.ReactiveContentDialog<global::_talraNo.Data.Contacts.NumberSelectorVm>)instance);
            return (object)(that.ViewModel);
        }
        private object get_507_NumberSelectorDialog_SelectedNumberStream(object instance)
        {
            global::_talraNo.Data.Panel.UI.NumberSelectorDialog that = ((global::_talraNo.Data.Panel.UI.NumberSelectorDialog)instance);
            return (object)(that.SelectedNumberStream);
        }
        private object get_508_ReactivePage_BindingRoot(object instance)
        {
            global::ReactiveUI.ReactivePage<global::_talraNo.Data.Panel.UI.PanelFramePageVm> that = ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Panel.UI.PanelFramePageVm>)instance);
            return (object)(that.BindingRoot);
        }
        private object get_509_ReactivePage_ViewModel(object instance)
        {
            global::ReactiveUI.ReactivePage<global::_talraNo.Data.Panel.UI.PanelFramePageVm> that = ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Panel.UI.PanelFramePageVm>)instance);
            return (object)(that.ViewModel);
        }
        private void set_509_ReactivePage_ViewModel(object instance, object Value)
        {
            ((global::ReactiveUI.ReactivePage<global::_talraNo.Data.Panel.UI.PanelFramePageVm>)instance).ViewModel = (global::_talraNo.Data.Panel.UI.PanelFramePageVm)Value;
        }
        private object get_510_GridSplitter_Element(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.GridSplitter that = ((global::CommunityToolkit.WinUI.UI.Controls.GridSplitter)instance);
            return (object)(that.Element);
        }
        private void set_510_GridSplitter_Element(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.GridSplitter)instance).Element = (global::Microsoft.UI.Xaml.UIElement)Value;
        }
        private object get_511_GridSplitter_ResizeDirection(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.GridSplitter that = ((global::CommunityToolkit.WinUI.UI.Controls.GridSplitter)instance);
            return (object)(that.ResizeDirection);
        }
        private void set_511_GridSplitter_ResizeDirection(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.GridSplitter)instance).ResizeDirection = (global::CommunityToolkit.WinUI.UI.Controls.GridSplitter.GridResizeDirection)Value;
        }
        private object get_512_GridSplitter_ResizeBehavior(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.GridSplitter that = ((global::CommunityToolkit.WinUI.UI.Controls.GridSplitter)instance);
            return (object)(that.ResizeBehavior);
        }
        private void set_512_GridSplitter_ResizeBehavior(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.GridSplitter)instance).ResizeBehavior = (global::CommunityToolkit.WinUI.UI.Controls.GridSplitter.GridResizeBehavior)Value;
        }
        private object get_513_GridSplitter_GripperForeground(object instance)
        {
            global::CommunityToolkit.WinUI.UI.Controls.GridSplitter that = ((global::CommunityToolkit.WinUI.UI.Controls.GridSplitter)instance);
            return (object)(that.GripperForeground);
        }
        private void set_513_GridSplitter_GripperForeground(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.UI.Controls.GridSplitter)instance).GripperForeground = (global::Microsoft.UI.Xaml.Media.Brush)Value;
        }
    }
}
