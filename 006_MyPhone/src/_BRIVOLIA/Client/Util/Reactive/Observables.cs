/*
 * Shared cold observables, each emitting one fixed value (Unit, true or false) to every subscriber
 * and then completing.
 */
using System.Reactive;
using System.Reactive.Linq;

namespace _BRIVOLIA.Client.Util.Reactive;

public static class Observables
{
    public static readonly IObservable<Unit> Unit = Observable.Return(System.Reactive.Unit.Default);

    public static readonly IObservable<bool> True = Observable.Return(true);

    public static readonly IObservable<bool> False = Observable.Return(false);
}
