// Stand-in for Microsoft.Xaml.Behaviors.WinUI (not served): the triggers and actions 003_talraNo's XAML uses.
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Markup;

namespace Microsoft.Xaml.Interactivity;

public enum ComparisonConditionType
{
    Equal,
    NotEqual,
    LessThan,
    LessThanOrEqual,
    GreaterThan,
    GreaterThanOrEqual,
}

[ContentProperty(Name = nameof(Actions))]
public abstract class Trigger : Behavior
{
    public static readonly DependencyProperty ActionsProperty =
        DependencyProperty.Register(nameof(Actions), typeof(ActionCollection), typeof(Trigger), new PropertyMetadata(null));

    public ActionCollection Actions
    {
        get
        {
            var actions = (ActionCollection)GetValue(ActionsProperty);
            if (actions == null)
            {
                actions = new ActionCollection();
                SetValue(ActionsProperty, actions);
            }
            return actions;
        }
    }
}

/// <summary>Runs its actions when the associated object (or SourceObject) raises the event named EventName.</summary>
public sealed class EventTriggerBehavior : Trigger
{
    public static readonly DependencyProperty EventNameProperty =
        DependencyProperty.Register(nameof(EventName), typeof(string), typeof(EventTriggerBehavior), new PropertyMetadata("Loaded", (d, _) => ((EventTriggerBehavior)d).Resubscribe()));

    public static readonly DependencyProperty SourceObjectProperty =
        DependencyProperty.Register(nameof(SourceObject), typeof(object), typeof(EventTriggerBehavior), new PropertyMetadata(null, (d, _) => ((EventTriggerBehavior)d).Resubscribe()));

    private object _source;
    private EventInfo _event;
    private Delegate _handler;

    public string EventName
    {
        get => (string)GetValue(EventNameProperty);
        set => SetValue(EventNameProperty, value);
    }

    public object SourceObject
    {
        get => GetValue(SourceObjectProperty);
        set => SetValue(SourceObjectProperty, value);
    }

    protected override void OnAttached() => Resubscribe();

    protected override void OnDetaching() => Unsubscribe();

    private void Resubscribe()
    {
        Unsubscribe();
        _source = SourceObject ?? AssociatedObject;
        if (_source == null || string.IsNullOrEmpty(EventName))
        {
            return;
        }
        _event = _source.GetType().GetEvent(EventName) ?? throw new ArgumentException($"{_source.GetType().Name} has no event {EventName}.");
        var parameters = _event.EventHandlerType!.GetMethod("Invoke")!.GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
        var call = Expression.Call(Expression.Constant(this), typeof(EventTriggerBehavior).GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic)!,
            Expression.Convert(parameters[0], typeof(object)), parameters.Length > 1 ? Expression.Convert(parameters[1], typeof(object)) : Expression.Constant(null));
        _handler = Expression.Lambda(_event.EventHandlerType, call, parameters).Compile();
        _event.AddEventHandler(_source, _handler);
    }

    private void Unsubscribe()
    {
        if (_event != null)
        {
            _event.RemoveEventHandler(_source, _handler);
        }
        _event = null;
        _handler = null;
        _source = null;
    }

    /// <summary>
    /// The actions get AssociatedObject as sender even when SourceObject is set, while the library
    /// passes the resolved source object.
    /// </summary>
    private void OnEvent(object sender, object args) => Interaction.ExecuteActions(AssociatedObject, Actions, args);
}

/// <summary>Runs its actions when Binding compared with Value by ComparisonCondition becomes true.</summary>
public sealed class DataTriggerBehavior : Trigger
{
    public static readonly DependencyProperty BindingProperty =
        DependencyProperty.Register(nameof(Binding), typeof(object), typeof(DataTriggerBehavior), new PropertyMetadata(null, OnChanged));

    public static readonly DependencyProperty ComparisonConditionProperty =
        DependencyProperty.Register(nameof(ComparisonCondition), typeof(ComparisonConditionType), typeof(DataTriggerBehavior), new PropertyMetadata(ComparisonConditionType.Equal, OnChanged));

    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register(nameof(Value), typeof(object), typeof(DataTriggerBehavior), new PropertyMetadata(null, OnChanged));

    public object Binding
    {
        get => GetValue(BindingProperty);
        set => SetValue(BindingProperty, value);
    }

    public ComparisonConditionType ComparisonCondition
    {
        get => (ComparisonConditionType)GetValue(ComparisonConditionProperty);
        set => SetValue(ComparisonConditionProperty, value);
    }

    public object Value
    {
        get => GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
        var trigger = (DataTriggerBehavior)d;
        if (trigger.AssociatedObject != null && Compare(trigger.Binding, trigger.ComparisonCondition, trigger.Value))
        {
            Interaction.ExecuteActions(trigger.AssociatedObject, trigger.Actions, args);
        }
    }

    private static bool Compare(object left, ComparisonConditionType condition, object right)
    {
        if (left != null && right != null && left is IConvertible && right is IConvertible)
        {
            right = left is Enum ? Enum.Parse(left.GetType(), right.ToString()!) : Convert.ChangeType(right, left.GetType(), System.Globalization.CultureInfo.InvariantCulture);
        }
        if (condition is ComparisonConditionType.Equal or ComparisonConditionType.NotEqual)
        {
            return Equals(left, right) == (condition == ComparisonConditionType.Equal);
        }
        if (left is not IComparable comparable || right == null)
        {
            return false;
        }
        var order = comparable.CompareTo(right);
        return condition switch
        {
            ComparisonConditionType.LessThan => order < 0,
            ComparisonConditionType.LessThanOrEqual => order <= 0,
            ComparisonConditionType.GreaterThan => order > 0,
            _ => order >= 0,
        };
    }
}

public sealed class InvokeCommandAction : DependencyObject, IAction
{
    public static readonly DependencyProperty CommandProperty =
        DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(InvokeCommandAction), new PropertyMetadata(null));

    public static readonly DependencyProperty CommandParameterProperty =
        DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(InvokeCommandAction), new PropertyMetadata(null));

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    /// <summary>
    /// This stub has no InputConverter, so a null CommandParameter always falls back to the raw
    /// event argument; the library can first pass that argument through an InputConverter.
    /// </summary>
    public object Execute(object sender, object parameter)
    {
        var argument = CommandParameter ?? parameter;
        if (Command == null || !Command.CanExecute(argument))
        {
            return false;
        }
        Command.Execute(argument);
        return true;
    }
}

/// <summary>Sets the property PropertyName of TargetObject (or of the sender) to Value.</summary>
public sealed class ChangePropertyAction : DependencyObject, IAction
{
    public static readonly DependencyProperty PropertyNameProperty =
        DependencyProperty.Register(nameof(PropertyName), typeof(string), typeof(ChangePropertyAction), new PropertyMetadata(null));

    public static readonly DependencyProperty TargetObjectProperty =
        DependencyProperty.Register(nameof(TargetObject), typeof(object), typeof(ChangePropertyAction), new PropertyMetadata(null));

    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register(nameof(Value), typeof(object), typeof(ChangePropertyAction), new PropertyMetadata(null));

    public string PropertyName
    {
        get => (string)GetValue(PropertyNameProperty);
        set => SetValue(PropertyNameProperty, value);
    }

    public object TargetObject
    {
        get => GetValue(TargetObjectProperty);
        set => SetValue(TargetObjectProperty, value);
    }

    public object Value
    {
        get => GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public object Execute(object sender, object parameter)
    {
        var target = TargetObject ?? sender;
        var property = target?.GetType().GetProperty(PropertyName ?? string.Empty);
        // A missing property (or a null target or PropertyName) makes this stub return false,
        // while the library's ChangePropertyAction throws ArgumentException when it cannot find
        // the named property.
        if (property == null)
        {
            return false;
        }
        var value = Value == null || property.PropertyType.IsInstanceOfType(Value)
            ? Value
            : Convert.ChangeType(Value, property.PropertyType, System.Globalization.CultureInfo.InvariantCulture);
        property.SetValue(target, value);
        return true;
    }
}
