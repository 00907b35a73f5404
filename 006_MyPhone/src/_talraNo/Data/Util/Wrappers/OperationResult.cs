namespace _talraNo.Data.Util.Wrappers;

using System;
using System.Threading.Tasks;

/// <summary>
/// A wrapper that describes the result of some operation. Can be of two types: success or failure.
/// </summary>
public class OperationResult
{
    /// <summary>
    /// Success carries no state, so one shared instance is returned for every untyped success.
    /// </summary>
    private static readonly OperationResult _defaultSuccessfulResult = new(null);

    private readonly Exception? _error;
    /// <summary>
    /// Only valid on a failed result; reading it on a success throws.
    /// </summary>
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
    /// Any exception from the action, including one thrown synchronously, becomes a failure instead
    /// of propagating.
    /// </summary>
    public static OperationResult ExecuteSafely(Action performAction)
    {
        ArgumentNullException.ThrowIfNull(performAction);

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

    /// <summary>
    /// continueOnCapturedContext is passed to ConfigureAwait; the default true resumes on the
    /// caller's context.
    /// </summary>
    public static async Task<OperationResult> ExecuteSafelyAsync(Func<Task> performAsyncAction, bool continueOnCapturedContext = true)
    {
        ArgumentNullException.ThrowIfNull(performAsyncAction);

        try
        {
            await performAsyncAction().ConfigureAwait(continueOnCapturedContext);
            return Success();
        }
        catch (Exception e)
        {
            return Failure(e);
        }
    }

    /// <summary>
    /// Indicates if the operation was successful or not.
    /// </summary>
    /// <returns>true if operation was successful, false otherwise.</returns>
    public bool IsSuccess() => _error is null;

    /// <summary>
    /// Indicates if the operation has failed or not.
    /// </summary>
    /// <returns>true if operation has failed, false otherwise.</returns>
    public bool IsFailure() => !IsSuccess();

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

        // Error is safe to read here because IsFailure guarantees a non-null error.
        if (IsFailure())
            onFailure(Error);

        return this;
    }
}
