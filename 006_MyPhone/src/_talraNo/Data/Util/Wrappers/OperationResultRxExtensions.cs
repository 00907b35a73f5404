/*
 * Bridges OperationResult values and Rx observables. Then chains a step only after success. The
 * Unwrap methods flatten result streams into plain values, replacing failures with a default.
 * ToOperationResult and ToOperationResultWithValue wrap items and errors as results, and
 * ToPureObservable rethrows failures as Rx errors.
 */
using System.Reactive;
using System.Reactive.Linq;

namespace _talraNo.Data.Util.Wrappers;

public static class OperationResultRxExtensions
{
    public static IObservable<OperationResult<TDestination>> Then<TSource, TDestination>(this OperationResult<TSource> result,
        Func<TSource, IObservable<OperationResult<TDestination>>> onSuccess)
    {
        ArgumentNullException.ThrowIfNull(result);
        ArgumentNullException.ThrowIfNull(onSuccess);

        // On failure onSuccess is never called; the error is rewrapped for the destination type
        // and emitted once before completion.
        return result.IsSuccess() is false
            ? Observable.Return(OperationResult<TDestination>.Failure(result.Error))
            : onSuccess(result.Value);
    }

    public static IObservable<T> UnwrapSuccessfulOrDefault<T>(this IObservable<OperationResult<T>> observable, T defaultValue)
    {
        ArgumentNullException.ThrowIfNull(observable);

        // A failed result's error is discarded and defaultValue is emitted in its place, so the
        // failure does not end the stream.
        return observable.Select(result => result.IsSuccess() ? result.Value : defaultValue);
    }

    public static IObservable<OperationResult> Then<TSource>(this OperationResult<TSource> result,
        Func<TSource, IObservable<OperationResult>> onSuccess)
    {
        ArgumentNullException.ThrowIfNull(result);
        ArgumentNullException.ThrowIfNull(onSuccess);

        // Same shape as the typed Then, but the failure is rewrapped as a plain OperationResult.
        if (result.IsSuccess() is false)
            return Observable.Return(OperationResult.Failure(result.Error));

        return onSuccess(result.Value);
    }

    public static IObservable<TDestination> UnwrapSuccessfulOrDefault<TSource, TDestination>(
        this IObservable<OperationResult<TSource>> observable,
        Func<TSource, TDestination> selector, TDestination defaultValue)
    {
        ArgumentNullException.ThrowIfNull(observable);
        ArgumentNullException.ThrowIfNull(selector);

        // selector runs only on successful values; a failure yields defaultValue without calling
        // it.
        return observable.Select(result => result.IsSuccess() ? selector(result.Value) : defaultValue);
    }

    public static IObservable<TDestination> UnwrapSuccessfulOrDefault<TSource, TDestination>(
        this IObservable<OperationResult<TSource>> observable,
        Action<Exception> onFailure, Func<TSource, TDestination> selector, TDestination defaultValue)
    {
        ArgumentNullException.ThrowIfNull(observable);
        ArgumentNullException.ThrowIfNull(onFailure);
        ArgumentNullException.ThrowIfNull(selector);

        // Do runs before Select for each result, so onFailure sees the error before the default is
        // emitted downstream.
        return observable.Do(result =>
        {
            if (result.IsFailure())
                onFailure(result.Error);
        }).Select(result => result.IsSuccess() ? selector(result.Value) : defaultValue);
    }

    public static IObservable<T> UnwrapSuccessfulOrDefault<T>(this IObservable<OperationResult<T>> observable,
        Action<Exception> onFailure, T defaultValue)
    {
        ArgumentNullException.ThrowIfNull(observable);
        ArgumentNullException.ThrowIfNull(onFailure);

        return observable.Do(result =>
        {
            if (result.IsFailure())
                onFailure(result.Error);
        }).Select(result => result.IsSuccess() ? result.Value : defaultValue);
    }

    public static IObservable<Unit> UnwrapAsUnit(this IObservable<OperationResult> observable, Action<Exception> onFailure)
    {
        ArgumentNullException.ThrowIfNull(observable);
        ArgumentNullException.ThrowIfNull(onFailure);
        // Each result, successful or not, becomes one Unit, so only the count and timing of
        // results remain.
        return observable.Do(result =>
        {
            if (result.IsFailure())
                onFailure(result.Error);
        }).Select(_ => Unit.Default);
    }

    public static IObservable<Unit> OnFailure(this OperationResult result, Func<Exception, IObservable<Unit>> onFailure)
    {
        ArgumentNullException.ThrowIfNull(result);
        ArgumentNullException.ThrowIfNull(onFailure);

        // A success emits a single Unit; a failure is handled entirely by the observable onFailure
        // returns.
        return result.IsFailure() ? onFailure(result.Error) : Observable.Return(Unit.Default);
    }

    public static IObservable<OperationResult> ToOperationResult<T>(this IObservable<T> observable)
    {
        ArgumentNullException.ThrowIfNull(observable);

        // Catch turns a source error into one Failure result and then completes, so subscribers
        // get no OnError.
        return observable
            .Select(_ => OperationResult.Success())
            .Catch<OperationResult, Exception>(e => Observable.Return(OperationResult.Failure(e)));
    }

    public static IObservable<OperationResult> OnFailure<T>(this IObservable<T> observable,
    Action<Exception> func)
    where T : OperationResult
    {
        ArgumentNullException.ThrowIfNull(observable);

        // Results pass through unchanged; the callback runs as a side effect for failed ones.
        return observable.Do(result => result.OnFailure(func));
    }

    public static IObservable<OperationResult<T>> ToOperationResultWithValue<T>(this IObservable<T> observable)
    {
        ArgumentNullException.ThrowIfNull(observable);

        // Same as ToOperationResult, but each item's value is kept in its success result.
        return observable
            .Select(OperationResult<T>.Success)
            .Catch<OperationResult<T>, Exception>(e => Observable.Return(OperationResult<T>.Failure(e)));
    }

    public static IObservable<TDestination> ToPureObservable<TDestination>(this IObservable<OperationResult<TDestination>> source)
    {
        ArgumentNullException.ThrowIfNull(source);

        return source
            .Select(result => result.IsFailure() ? throw result.Error : result.Value);
    }

    public static IObservable<Unit> ToPureObservable<TDestination>(this IObservable<OperationResult> source)
    {
        ArgumentNullException.ThrowIfNull(source);

        // Same rethrow rule; successes carry only Unit.
        return source
            .Select(result => result.IsFailure() ? throw result.Error : Unit.Default);
    }
}
