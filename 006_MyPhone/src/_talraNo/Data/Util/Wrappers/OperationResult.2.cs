/*
 * Extends the base result with a value carried on success; failure is marked by a non-null error
 * held in the base. Instances come only from Success, Failure or the ExecuteSafely helpers, which
 * turn any thrown exception into a failure. OnSuccess and OnFailure run a callback for the
 * matching case and return the same instance for chaining.
 */
namespace _talraNo.Data.Util.Wrappers;

using System;
using System.Threading.Tasks;

public sealed class OperationResult<T> : OperationResult
{
    private readonly T _value;
    public T Value
    {
        get
        {
            // Reading Value on a failure throws, so callers check IsSuccess or use OnSuccess
            // first.
            if (!IsSuccess())
                throw new InvalidOperationException("Failed results cannot contain values.");

            return _value;
        }
    }

    private OperationResult(Exception error) : base(error)
    {
        // The field is never read for failures because Value throws first.
        _value = default!;
    }

    /// <summary>
    /// A null error marks success; the value itself may still be null.
    /// </summary>
    private OperationResult(T value) : base(null)
    {
        _value = value;
    }

    public static OperationResult<T> Success(T value)
    {
        return new OperationResult<T>(value);
    }

    public new static OperationResult<T> Failure(Exception error)
    {
        ArgumentNullException.ThrowIfNull(error);

        return new OperationResult<T>(error);
    }

    public static OperationResult<T> ExecuteSafely(Func<T> performOperation) {
        ArgumentNullException.ThrowIfNull(performOperation);

        try {
            return Success(performOperation());
        } catch (Exception e) {
            return Failure(e);
        }
    }

    public static async Task<OperationResult<T>> ExecuteSafelyAsync(Func<Task<T>> performAsyncAction, bool continueOnCapturedContext = true) {
        ArgumentNullException.ThrowIfNull(performAsyncAction);

        try {
            // An exception thrown while starting the task and one raised by awaiting it both
            // become failures.
            return Success(await performAsyncAction().ConfigureAwait(continueOnCapturedContext));
        } catch (Exception e) {
            return Failure(e);
        }
    }

    public OperationResult<T> OnSuccess(Action<T> onSuccess) {
        ArgumentNullException.ThrowIfNull(onSuccess);

        if (IsSuccess())
            onSuccess(_value);

        return this;
    }

    public new OperationResult<T> OnFailure(Action<Exception> onFailure) {
        ArgumentNullException.ThrowIfNull(onFailure);

        if (IsFailure())
            onFailure(Error);

        return this;
    }
}
