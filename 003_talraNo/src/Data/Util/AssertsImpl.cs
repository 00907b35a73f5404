/*
 * Checks thread affinity and impossible states, and reports failures by logging at Fatal level
 * rather than by throwing, so callers carry on after a failed check. Each thread check asks the
 * scheduler provider and reports only when the answer is false. NeverHappens reports every time it
 * is called, with an optional cause.
 */
using System;
using Serilog;

namespace _talraNo.Data.Util;

sealed class AssertsImpl(ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory) : IAsserts
{
    private readonly ISchedulerProvider _schedulerProvider = schedulerProvider;

    private readonly Serilog.ILogger _logger = loggerFactory.Get<AssertsImpl>();

    public void AssertMainThread()
    {
        if (!_schedulerProvider.IsMainThread()) InvokeAssert("not main thread");
    }

    public void AssertSingleThread()
    {
        if (!_schedulerProvider.IsSingleThread()) InvokeAssert("not single thread");
    }
    
    public void AssertVceThread()
    {
        if (!_schedulerProvider.IsVceThread()) InvokeAssert("not vce thread");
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

    private void InvokeAssert(
        string message,
        Exception? exception = null
    )
    {
        // The exception is built only to carry the message, and the cause when one is given, into
        // the log entry; it is never thrown here.
        var err = exception is {}
            ? new AssertErrorException(message, exception)
            : new AssertErrorException(message);
        
        _logger.Fatal(err, message);
    }

    private sealed class AssertErrorException : Exception
    {
        internal AssertErrorException(string message) : base(message)
        {
        }

        internal AssertErrorException(string message, Exception exception) : base(message, exception)
        {
        }
    }
}
