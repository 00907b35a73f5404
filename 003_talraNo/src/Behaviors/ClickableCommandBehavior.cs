/*
 * Turns a left-button release over any UIElement into a click. It raises Clicked, then runs
 * Command with CommandParameter if CanExecute allows it. Pointer enter and exit events keep
 * IsPointerOver current, and a release counts only while the pointer is over the element.
 * OnAttached adds all three handlers and OnDetaching removes them.
 */
using System;
using System.Windows.Input;
using CommunityToolkit.WinUI.UI.Behaviors;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Input;

namespace _talraNo.Behaviors;

/// <summary>
/// Carries the behavior's CommandParameter as it stood at the moment the click fired.
/// </summary>
public class BehaviorClickedArgs : System.EventArgs
{
    public object? CommandParameter { get; init; }
}

public class ClickableCommandBehavior : BehaviorBase<UIElement>
{
    public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
        "Command",
        typeof(ICommand),
        typeof(ClickableCommandBehavior),
        new PropertyMetadata(null));

    public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(
        "CommandParameter",
        typeof(object),
        typeof(ClickableCommandBehavior),
        new PropertyMetadata(null));

    /// <summary>
    /// Passed as the handledEventsToo flag to AddHandler, so it is read only in OnAttached.
    /// Changing it later has no effect until the behavior is attached again.
    /// </summary>
    public static readonly DependencyProperty InvokeIfHandledProperty = DependencyProperty.Register(
        "InvokeIfHandled",
        typeof(bool),
        typeof(ClickableCommandBehavior),
        new PropertyMetadata(false));
    /// <summary>
    /// Holds the exact delegate passed to AddHandler, because RemoveHandler in OnDetaching needs
    /// that same instance.
    /// </summary>
    private PointerEventHandler pointerEventHandler;

    public bool IsPointerOver { get; private set; }

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object? CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    public bool InvokeIfHandled
    {
        get => (bool)GetValue(InvokeIfHandledProperty);
        set => SetValue(InvokeIfHandledProperty, value);
    }

    public event EventHandler<BehaviorClickedArgs>? Clicked;

    protected override void OnAttached()
    {
        IsPointerOver = false;
        AssociatedObject.PointerEntered += AssociatedObject_PointerEntered;
        AssociatedObject.PointerExited += AssociatedObject_PointerExited;
        pointerEventHandler = new PointerEventHandler(AssociatedObject_PointerReleased);
        AssociatedObject.AddHandler(UIElement.PointerReleasedEvent, pointerEventHandler, InvokeIfHandled);
    }

    protected override void OnDetaching()
    {
        AssociatedObject.PointerEntered -= AssociatedObject_PointerEntered;
        AssociatedObject.PointerExited -= AssociatedObject_PointerExited;
        AssociatedObject.RemoveHandler(UIElement.PointerReleasedEvent, pointerEventHandler);
        pointerEventHandler = null;
    }

    private void AssociatedObject_PointerEntered(object sender, PointerRoutedEventArgs e)
    {
        IsPointerOver = true;
    }

    private void AssociatedObject_PointerExited(object sender, PointerRoutedEventArgs e)
    {
        IsPointerOver = false;
    }

    /// <summary>
    /// Clicked fires before the command checks, so subscribers get it even when Command is null or
    /// CanExecute returns false.
    /// </summary>
    private void AssociatedObject_PointerReleased(object sender, PointerRoutedEventArgs e)
    {
        if (!IsPointerOver || !IsLeftButtonReleased(e))
        {
            return;
        }

        Clicked?.Invoke(sender, new BehaviorClickedArgs { CommandParameter = CommandParameter });

        if (Command == null || !Command.CanExecute(CommandParameter))
        {
            return;
        }

        Command.Execute(CommandParameter);
    }

    /// <summary>
    /// Reads the update kind relative to the original source. If that source is not a UIElement
    /// this returns false, so no click is raised.
    /// </summary>
    private static bool IsLeftButtonReleased(PointerRoutedEventArgs e)
    {
        var source = e.OriginalSource as UIElement;
        if (source == null)
        {
            return false;
        }

        return e.GetCurrentPoint(source).Properties.PointerUpdateKind == Microsoft.UI.Input.PointerUpdateKind.LeftButtonReleased;
    }
}
