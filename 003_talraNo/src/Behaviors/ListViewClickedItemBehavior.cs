using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using CommunityToolkit.WinUI.Behaviors;
using _talraNo.Data.Util;
using _talraNo.UI;

namespace _talraNo.Behaviors;

public class ListViewClickedItemBehavior : BehaviorBase<ListView>
{
    public static readonly DependencyProperty CommandProperty =
        DependencyProperty.Register(nameof(Command), typeof(System.Windows.Input.ICommand), typeof(ListViewClickedItemBehavior), new PropertyMetadata(null));

    public System.Windows.Input.ICommand Command
    {
        get => (System.Windows.Input.ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public static readonly DependencyProperty CommandParameterProperty =
        DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(ListViewClickedItemBehavior), new PropertyMetadata(null));

    public object CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.ItemClick += AssociatedObject_ItemClick;
    }

    protected override void OnDetaching()
    {
        AssociatedObject.ItemClick -= AssociatedObject_ItemClick;
        base.OnDetaching();
    }

    /// <summary>
    /// Does nothing when no command is bound.
    /// </summary>
    private void AssociatedObject_ItemClick(object sender, ItemClickEventArgs e)
    {
        if (Command is not { } command)
            return;

        // An explicit CommandParameter takes priority; otherwise the clicked item is passed.
        // ItemClick is raised only when the ListView has IsItemClickEnabled set.
        command.CheckAndExecute(CommandParameter ?? e.ClickedItem);
    }
}
