/*
 * Runs Command once each time an ItemsView's vertical offset enters the last 100 units of
 * scrollable height, as a load-more trigger. The ViewChanged handler is added when the view loads
 * and removed on uninitialize, and _isInLoadMoreZone keeps the previous state so the command fires
 * only on the move into the zone.
 */
using CommunityToolkit.WinUI.UI.Behaviors;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Windows.Input;

namespace _talraNo.Behaviors;
internal class LoadMoreBehavior : BehaviorBase<ItemsView>
{
    public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            nameof(Command),
            typeof(ICommand),
            typeof(LoadMoreBehavior),
            new PropertyMetadata(default, null));

    private bool _isInLoadMoreZone;

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    protected override void OnAssociatedObjectLoaded()
    {
        AssociatedObject.ScrollView.ViewChanged += ScrollView_ViewChanged;
    }

    protected override bool Uninitialize()
    {
        AssociatedObject.ScrollView.ViewChanged -= ScrollView_ViewChanged;
        return true;
    }

    private void ScrollView_ViewChanged(ScrollView sender, object args)
    {
        // The threshold is also the command parameter; for example ScrollableHeight 1000 gives
        // 900, so an offset of 901 is inside the zone and 900 is not.
        var zeroPosition = sender.ScrollableHeight - 100;
        var currentPosition = sender.ScrollPresenter.VerticalOffset;
        var isInLoadMoreZone = zeroPosition < currentPosition;

        if (isInLoadMoreZone && !_isInLoadMoreZone && Command?.CanExecute(zeroPosition) == true)
        {
            Command.Execute(zeroPosition);
        }

        // Updated even when the command could not run, so staying in the zone never retries;
        // leaving and entering again does.
        _isInLoadMoreZone = isInLoadMoreZone;
    }

}
