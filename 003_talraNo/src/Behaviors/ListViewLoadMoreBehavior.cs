using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.Xaml.Interactivity;
using CommunityToolkit.WinUI;
using _talraNo.Data.Util;
using _talraNo.UI;

namespace _talraNo.Behaviors;

/// <summary>
/// The ScrollViewer inside the ListView template is looked up after load, because it does not exist
/// before the template is applied.
/// </summary>
public sealed class ListViewLoadMoreBehavior : CommunityToolkit.WinUI.Behaviors.BehaviorBase<ListView>
{
    private ScrollViewer? _scrollViewer;
    private bool _isInLoadMoreZone;

    public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
        nameof(Command), 
        typeof(System.Windows.Input.ICommand), 
        typeof(ListViewLoadMoreBehavior), 
        new PropertyMetadata(null, null));

    public System.Windows.Input.ICommand Command
    {
        get => (System.Windows.Input.ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    protected override void OnAssociatedObjectLoaded()
    {
        _scrollViewer = this.AssociatedObject.FindDescendant<ScrollViewer>();
        // Without a ScrollViewer in the template the behavior stays inert and never requests more
        // rows.
        if (_scrollViewer is null)
            return;

        _scrollViewer.ViewChanged += ScrollViewer_ViewChanged;
    }

    /// <summary>
    /// Returns true even when nothing was hooked, since there is nothing to undo.
    /// </summary>
    protected override bool Uninitialize()
    {
        if (_scrollViewer is null)
            return true;

        _scrollViewer.ViewChanged -= ScrollViewer_ViewChanged;

        return true;
    }

    private void ScrollViewer_ViewChanged(object? sender, ScrollViewerViewChangedEventArgs a)
    {
        var scrollViewer = sender as ScrollViewer 
                           ?? throw new ArgumentException($"Wrong argument type.", nameof(sender));

        // Same 100-pixel threshold as the ItemsView variant: with ScrollableHeight 2000, offsets
        // above 1900 trigger a load.
        var distanceToBottom = scrollViewer.ScrollableHeight - 100;
        var currentVerticalOffset = scrollViewer.VerticalOffset;
        var isInLoadMoreZone = distanceToBottom < currentVerticalOffset;
        if (isInLoadMoreZone && !_isInLoadMoreZone)
        {
            var command = Command;
            // The zone flag is not updated when no command is bound, so binding a command later
            // still fires on the next view change inside the zone.
            if (command is null)
                return;
            
            command.CheckAndExecute(null);
        }

        _isInLoadMoreZone = isInLoadMoreZone;
    }
}
