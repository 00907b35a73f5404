// Stand-in for Microsoft.Xaml.Behaviors.WinUI (not served): behaviors attached to an element through Interaction.Behaviors.
using Microsoft.UI.Xaml;
using Windows.Foundation.Collections;

namespace Microsoft.Xaml.Interactivity;

public interface IBehavior
{
    DependencyObject AssociatedObject { get; }

    void Attach(DependencyObject associatedObject);

    void Detach();
}

public interface IAction
{
    object Execute(object sender, object parameter);
}

public abstract class Behavior : DependencyObject, IBehavior
{
    public DependencyObject AssociatedObject { get; private set; }

    protected virtual Type AssociatedType => typeof(DependencyObject);

    public void Attach(DependencyObject associatedObject)
    {
        if (ReferenceEquals(associatedObject, AssociatedObject))
        {
            return;
        }
        if (AssociatedObject != null)
        {
            throw new InvalidOperationException("The behavior is already attached to another object.");
        }
        if (associatedObject != null && !AssociatedType.IsInstanceOfType(associatedObject))
        {
            throw new InvalidOperationException($"{GetType().Name} can only be attached to {AssociatedType.Name}.");
        }
        AssociatedObject = associatedObject;
        OnAttached();
    }

    public void Detach()
    {
        OnDetaching();
        AssociatedObject = null;
    }

    protected virtual void OnAttached()
    {
    }

    protected virtual void OnDetaching()
    {
    }
}

public abstract class Behavior<T> : Behavior
    where T : DependencyObject
{
    public new T AssociatedObject => (T)base.AssociatedObject;

    protected override Type AssociatedType => typeof(T);
}

public sealed class BehaviorCollection : DependencyObjectCollection
{
    private readonly List<IBehavior> _attached = new();

    public BehaviorCollection()
    {
        VectorChanged += OnVectorChanged;
    }

    public DependencyObject AssociatedObject { get; private set; }

    public void Attach(DependencyObject associatedObject)
    {
        if (ReferenceEquals(associatedObject, AssociatedObject))
        {
            return;
        }
        // Attaching an already attached collection to a different object just retargets it here,
        // while the library's BehaviorCollection throws InvalidOperationException.
        AssociatedObject = associatedObject;
        Sync();
    }

    public void Detach()
    {
        foreach (var behavior in _attached)
        {
            behavior.Detach();
        }
        _attached.Clear();
        AssociatedObject = null;
    }

    private void OnVectorChanged(IObservableVector<DependencyObject> sender, IVectorChangedEventArgs args) => Sync();

    private void Sync()
    {
        // Items that are not IBehavior are silently skipped in this stub, while the library's
        // collection throws for them; a behavior added twice is also accepted here, because Except
        // collapses the duplicate.
        var current = this.OfType<IBehavior>().ToList();
        foreach (var gone in _attached.Except(current).ToList())
        {
            gone.Detach();
            _attached.Remove(gone);
        }
        if (AssociatedObject == null)
        {
            return;
        }
        foreach (var added in current.Except(_attached).ToList())
        {
            added.Attach(AssociatedObject);
            _attached.Add(added);
        }
    }
}

public sealed class ActionCollection : DependencyObjectCollection
{
}

public static class Interaction
{
    public static readonly DependencyProperty BehaviorsProperty =
        DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null, OnBehaviorsChanged));

    public static BehaviorCollection GetBehaviors(DependencyObject obj)
    {
        var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
        if (behaviors == null)
        {
            behaviors = new BehaviorCollection();
            obj.SetValue(BehaviorsProperty, behaviors);
        }
        return behaviors;
    }

    public static void SetBehaviors(DependencyObject obj, BehaviorCollection value) => obj.SetValue(BehaviorsProperty, value);

    public static IEnumerable<object> ExecuteActions(object sender, ActionCollection actions, object parameter) =>
        actions == null ? [] : actions.OfType<IAction>().Select(action => action.Execute(sender, parameter)).ToList();

    private static void OnBehaviorsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
    {
        (args.OldValue as BehaviorCollection)?.Detach();
        (args.NewValue as BehaviorCollection)?.Attach(sender);
    }
}
