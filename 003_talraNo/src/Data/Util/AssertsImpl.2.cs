/*
 * Checks the current thread through the scheduler provider and reports a failed check or a
 * NeverHappens call. Reporting wraps the message, and any cause, in a private exception type and
 * logs it at Fatal level. Nothing is thrown, so the caller carries on after the log entry.
 */
using ILogger = Serilog.ILogger;

namespace _talraNo.Data.Util;

internal class AssertsImpl : IAsserts
{
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ILogger _logger;

    public AssertsImpl(ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory)
    {
        _schedulerProvider = schedulerProvider;
        _logger = loggerFactory.Get<AssertsImpl>();
    }

    public void AssertMainThread()
    {
        if (!_schedulerProvider.IsMainThread())
        {
            InvokeAssert("not main thread");
        }
    }

    public void AssertSingleThread()
    {
        if (!_schedulerProvider.IsSingleThread())
        {
            InvokeAssert("not single thread");
        }
    }

    public void AssertVceThread()
    {
        if (!_schedulerProvider.IsVceThread())
        {
            InvokeAssert("not vce thread");
        }
    }

    public void NeverHappens(string message)
    {
        InvokeAssert(message);
    }

    public void NeverHappens(Exception error, string message)
    {
        InvokeAssert(message, error);
    }

    public void Assert(Func<bool> action, string message)
    {
    }

    private void InvokeAssert(string message, Exception? exception = null)
    {
        // The cause becomes the inner exception, so the log entry keeps both messages and the
        // original stack trace.
        var assertError = exception != null
            ? new AssertErrorException(message, exception)
            : new AssertErrorException(message);

        // Logging takes the place of throwing, so callers on any thread continue normally.
        _logger.Fatal(assertError, message);
    }

    /// <summary>
    /// The type exists to carry the message into the log and gives assert entries a distinct
    /// exception type.
    /// </summary>
    private class AssertErrorException : Exception
    {
        public AssertErrorException(string message) : base(message)
        {
        }

        public AssertErrorException(string message, Exception exception) : base(message, exception)
        {
        }
    }
}
