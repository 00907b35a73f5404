using System.Reactive.Linq;
using System.Windows.Input;
using ReactiveUI;

namespace _talraNo.UI;

public static class CommandExtensions
{
    public static void CheckAndExecute(this ICommand cmd, object parameter)
    {
        if (cmd.CanExecute(parameter))
            cmd.Execute(parameter);
    }

    public static IObservable<TRes> CheckAndExecute<TArg, TRes>(this ReactiveCommand<TArg, TRes> cmd, TArg parameter)
    {
        // Only the first CanExecute value is checked; when it is false the result completes with
        // no items.
        return cmd.CanExecute.Take(1).SelectMany(canExecute =>
                                                     canExecute
                                                         ? cmd.Execute(parameter)
                                                         : Observable.Empty<TRes>())
            ;
    }
}
