/*
 * Chaining helpers for results: Then runs a step that itself returns a result, while Map wraps a
 * plain function's return value in a success. Each helper short-circuits on failure, passing the
 * original exception on without calling the function. Exceptions thrown by the supplied function
 * are not caught and reach the caller.
 */
namespace _talraNo.Data.Util.Wrappers;

using System;

/// <summary>
/// OperationResult extensions for zero-result Operation but with result type.
/// </summary>
public static class OperationResultExtensions
{
    public static OperationResult Then<T>(this OperationResult<T> result, Func<T, OperationResult> onSuccess)
    {
        ArgumentNullException.ThrowIfNull(result);
        ArgumentNullException.ThrowIfNull(onSuccess);

        // The failed generic result is returned as is, since it already is an OperationResult.
        if (!result.IsSuccess())
            return result;

        return onSuccess(result.Value);
    }

    public static OperationResult<TDestination> Then<TSource, TDestination>(this OperationResult<TSource> result, Func<TSource, OperationResult<TDestination>> onSuccess)
    {
        ArgumentNullException.ThrowIfNull(result);
        ArgumentNullException.ThrowIfNull(onSuccess);

        if (!result.IsSuccess())
            return OperationResult<TDestination>.Failure(result.Error);

        return onSuccess(result.Value);
    }

    public static OperationResult<TDestination> Map<TSource, TDestination>(this OperationResult<TSource> result, Func<TSource, TDestination> onSuccess)
    {
        ArgumentNullException.ThrowIfNull(result);
        ArgumentNullException.ThrowIfNull(onSuccess);

        if (!result.IsSuccess())
            return OperationResult<TDestination>.Failure(result.Error);

        return OperationResult<TDestination>.Success(onSuccess(result.Value));
    }

    public static OperationResult<TDestination> Map<TDestination>(this OperationResult result, Func<TDestination> onSuccess)
    {
        ArgumentNullException.ThrowIfNull(result);
        ArgumentNullException.ThrowIfNull(onSuccess);

        // The base result carries no value, so success just calls the function and wraps its
        // return.
        if (!result.IsSuccess())
            return OperationResult<TDestination>.Failure(result.Error);

        return OperationResult<TDestination>.Success(onSuccess());
    }
}
