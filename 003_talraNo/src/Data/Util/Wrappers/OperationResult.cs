/*
 * Models the outcome of an operation as success or as failure with an exception, optionally
 * carrying a value, and chains such outcomes in plain code and in Rx streams. A result is a
 * failure exactly when it holds an exception, and Error and Value throw InvalidOperationException
 * when read on the wrong kind. The extension methods pass a failure's exception forward and call
 * the supplied function only on success, so a chain stops at the first failure. The Rx helpers
 * turn results into stream items and back, and ToPureObservable turns failures into stream errors.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;

#nullable enable
namespace _talraNo.Data.Util.Wrappers;

public class OperationResult
{
    /// <summary>
    /// A single shared instance serves every valueless success, since it holds no state.
    /// </summary>
    private static readonly OperationResult _defaultSuccessfulResult = new(null);

    private readonly Exception? _error;

    public Exception Error
    {
        get
        {
            if (IsSuccess())
                throw new InvalidOperationException("Failed results cannot have empty errors.");
            return _error!;
        }
    }

    protected OperationResult(Exception? error)
    {
        _error = error;
    }

    public static OperationResult Success()
    {
        return _defaultSuccessfulResult;
    }

    public static OperationResult Failure(Exception error)
    {
        ArgumentNullException.ThrowIfNull(error);
        return new OperationResult(error);
    }

    /// <summary>
    /// Any exception thrown by the action becomes a Failure holding it; nothing propagates to the
    /// caller.
    /// </summary>
    public static OperationResult ExecuteSafely(Action performAction)
    {
        try
        {
            performAction();
            return Success();
        }
        catch (Exception e)
        {
            return Failure(e);
        }
    }

    public bool IsSuccess()
    {
        return _error == null;
    }

    public bool IsFailure()
    {
        return !IsSuccess();
    }

    /// <summary>
    /// Returns this, so OnSuccess and OnFailure can be chained on the same result.
    /// </summary>
    public OperationResult OnSuccess(Action onSuccess)
    {
        ArgumentNullException.ThrowIfNull(onSuccess);

        if (IsSuccess())
            onSuccess();

        return this;
    }

    public OperationResult OnFailure(Action<Exception> onFailure)
    {
        ArgumentNullException.ThrowIfNull(onFailure);

        if (IsFailure())
            onFailure(Error);

        return this;
    }
}

/// <summary>
///     Operation Result with value
/// </summary>
public sealed class OperationResult<T> : OperationResult
{
    /// <summary>
    /// Stays default on failures; Success rejects null, so a successful result never holds null.
    /// </summary>
    private readonly T? _value;

    public T Value
    {
        get
        {
            if (!IsSuccess())
                throw new InvalidOperationException("Failed results cannot contain values.");

            return _value!;
        }
    }

    private OperationResult(Exception? error)
        : base(error)
    {
        _value = default;
    }

    private OperationResult(T value)
        : base(null)
    {
        _value = value;
    }

    public static OperationResult<T> Success(T value)
    {
        // For value types this null check never fires; for reference types it rejects null.
        ArgumentNullException.ThrowIfNull(value);
        return new OperationResult<T>(value);
    }

    public static new OperationResult<T> Failure(Exception error)
    {
        ArgumentNullException.ThrowIfNull(error);
        return new OperationResult<T>(error);
    }

    public static OperationResult<T> ExecuteSafely(Func<T> performOperation)
    {
        try
        {
            // If the operation returns null, Success throws ArgumentNullException, and the catch
            // turns it into a Failure instead of a successful result.
            return Success(performOperation());
        }
        catch (Exception e)
        {
            return Failure(e);
        }
    }

    /// <summary>
    /// These methods hide the base ones rather than override them, so on a variable typed as the
    /// base class the valueless base versions run.
    /// </summary>
    public new OperationResult<T> OnSuccess(Action<T> onSuccess)
    {
        ArgumentNullException.ThrowIfNull(onSuccess);

        if (IsSuccess())
            onSuccess(_value!);

        return this;
    }

    public new OperationResult<T> OnFailure(Action<Exception> onFailure)
    {
        ArgumentNullException.ThrowIfNull(onFailure);

        if (IsFailure())
            onFailure(Error);

        return this;
    }
}

public static class OperationResultRxExtensions
{
    public static IObservable<OperationResult<TDestination>> Then<TSource, TDestination>(
        this OperationResult<TSource> result, Func<TSource, IObservable<OperationResult<TDestination>>> onSuccess)
    {
        ArgumentNullException.ThrowIfNull(result);
        ArgumentNullException.ThrowIfNull(onSuccess);

        // A failure is re-wrapped under the destination type and emitted as a single item without
        // calling onSuccess.
        return result.IsFailure() ? Observable.Return(OperationResult<TDestination>.Failure(result.Error)) : onSuccess(result.Value);
    }

    /// <summary>
    ///     Unwrap operation value or default value
    /// </summary>
    public static IObservable<T> UnwrapSuccessfulOrDefault<T>(this IObservable<OperationResult<T>> observable, T defaultValue)
    {
        ArgumentNullException.ThrowIfNull(observable);

        // Failures are replaced by defaultValue and never end the stream; their exceptions are
        // dropped.
        return observable.Select(result => result.IsSuccess() ? result.Value : defaultValue);
    }

    public static IObservable<TDestination> UnwrapSuccessfulOrDefault<TSource, TDestination>(
        this IObservable<OperationResult<TSource>> observable, Func<TSource, TDestination> selector, TDestination defaultValue)
    {
        ArgumentNullException.ThrowIfNull(observable);
        ArgumentNullException.ThrowIfNull(selector);

        return observable.Select(result => result.IsSuccess() ? selector(result.Value) : defaultValue);
    }

    public static IObservable<Unit> OnFailure(this OperationResult result, Func<Exception, IObservable<Unit>> onFailure)
    {
        ArgumentNullException.ThrowIfNull(result);
        ArgumentNullException.ThrowIfNull(onFailure);

        // On success this emits one Unit, so the caller's chain still continues.
        return result.IsFailure() ? onFailure(result.Error) : Observable.Return(Unit.Default);
    }

    public static IObservable<OperationResult> ToOperationResult<T>(this IObservable<T> observable)
    {
        ArgumentNullException.ThrowIfNull(observable);

        // Each source item becomes the shared success result; a stream error is handed to
        // OnErrorConstructItem with Failure as the item factory.
        return observable.Select(_ => OperationResult.Success()).OnErrorConstructItem(OperationResult.Failure);
    }

    public static IObservable<OperationResult<T>> ToOperationResultWithValue<T>(this IObservable<T> observable)
    {
        ArgumentNullException.ThrowIfNull(observable);

        // A null item makes Success throw inside Select; that error then reaches
        // OnErrorConstructItem like any source error.
        return observable.Select(OperationResult<T>.Success).OnErrorConstructItem(OperationResult<T>.Failure);
    }
}

public static class OperationResultExtensions
{
    /// <summary>
    ///     Apply transformation function to successful results
    /// </summary>
    public static OperationResult Then<T>(this OperationResult<T> result, Func<T, OperationResult> onSuccess)
    {
        ArgumentNullException.ThrowIfNull(result);
        ArgumentNullException.ThrowIfNull(onSuccess);

        // On failure the same result instance is returned, typed as the valueless base.
        return result.IsFailure() ? result : onSuccess(result.Value);
    }

    /// <summary>
    ///     Apply transformation function to successful results
    /// </summary>
    public static OperationResult<TDestination> Then<TSource, TDestination>(
        this OperationResult<TSource> result, Func<TSource, OperationResult<TDestination>> onSuccess)
    {
        ArgumentNullException.ThrowIfNull(result);
        ArgumentNullException.ThrowIfNull(onSuccess);

        return result.IsFailure() ? OperationResult<TDestination>.Failure(result.Error) : onSuccess(result.Value);
    }

    /// <summary>
    ///     Convert operation result value to other type
    /// </summary>
    public static OperationResult<TDestination> Map<TSource, TDestination>(this OperationResult<TSource> result, Func<TSource, TDestination> onSuccess)
    {
        ArgumentNullException.ThrowIfNull(result);
        ArgumentNullException.ThrowIfNull(onSuccess);

        // If onSuccess returns null, Success throws ArgumentNullException here; unlike
        // ExecuteSafely, Map does not catch it.
        return result.IsFailure() ? OperationResult<TDestination>.Failure(result.Error) : OperationResult<TDestination>.Success(onSuccess(result.Value));
    }

    public static OperationResult<TDestination> Map<TDestination>(this OperationResult result, Func<TDestination> onSuccess)
    {
        ArgumentNullException.ThrowIfNull(result);
        ArgumentNullException.ThrowIfNull(onSuccess);

        return result.IsFailure() ? OperationResult<TDestination>.Failure(result.Error) : OperationResult<TDestination>.Success(onSuccess());
    }

    public static IObservable<TDestination> ToPureObservable<TDestination>(this IObservable<OperationResult<TDestination>> source)
    {
        ArgumentNullException.ThrowIfNull(source);

        return source.Select(result =>
        {
            // Throwing inside Select ends the stream with the failure's exception as its error, so
            // later results are not delivered.
            if (result.IsFailure())
                throw result.Error;

            return result.Value;
        });
    }

    public static IObservable<Unit> ToPureObservable<TDestination>(this IObservable<OperationResult> source)
    {
        ArgumentNullException.ThrowIfNull(source);

        // Rethrows failures the same way as the valued overload and maps each success to Unit.
        return source.Select(result =>
        {
            if (result.IsFailure())
                throw result.Error;

            return Unit.Default;
        });
    }
}
