// Stand-in for ReactiveUI.Fody (not served): ToPropertyEx makes the ObservableAsPropertyHelper with
// ReactiveUI's ToProperty and stores it in the field "$<Property>" that the weaver adds for an
// [ObservableAsProperty] property; the woven getter reads that field.
using System.Linq.Expressions;
using System.Reactive.Concurrency;
using System.Reflection;

namespace ReactiveUI.Fody.Helpers;

public static class ObservableAsPropertyExtensions
{
    public static ObservableAsPropertyHelper<TRet> ToPropertyEx<TObj, TRet>(this IObservable<TRet> item, TObj source, Expression<Func<TObj, TRet>> property, bool deferSubscription = false, IScheduler scheduler = null)
        where TObj : ReactiveObject
    {
        return item.ToPropertyEx(source, property, default, deferSubscription, scheduler);
    }

    public static ObservableAsPropertyHelper<TRet> ToPropertyEx<TObj, TRet>(this IObservable<TRet> item, TObj source, Expression<Func<TObj, TRet>> property, TRet initialValue, bool deferSubscription = false, IScheduler scheduler = null)
        where TObj : ReactiveObject
    {
        ArgumentNullException.ThrowIfNull(item);
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(property);
        var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
        if (body is not MemberExpression { Member: PropertyInfo propertyInfo })
        {
            throw new ArgumentException("Expression must select a property", nameof(property));
        }
        var field = propertyInfo.DeclaringType.GetField("$" + propertyInfo.Name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
            ?? throw new ArgumentException($"{propertyInfo.DeclaringType}.{propertyInfo.Name} is not a woven [ObservableAsProperty]", nameof(property));
        var result = item.ToProperty(source, property, initialValue, deferSubscription, scheduler);
        field.SetValue(source, result);
        return result;
    }
}
