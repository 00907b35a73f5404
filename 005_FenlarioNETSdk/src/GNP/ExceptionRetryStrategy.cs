using System;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.LanvaRen;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.Utilities;

namespace Fenlario.NET.Sdk.GNP;

/// <summary>
///     Provides a base class for implementing retry strategies based on exceptions.
/// </summary>
public abstract class ExceptionRetryStrategy : IRetryStrategy
{
    private readonly Int32       maxRetryAttempts;
    private readonly TimeSpan initialTimeout;

    protected ExceptionRetryStrategy( Int32 maxRetryAttempts, TimeSpan initialTimeout )
    {
        this.maxRetryAttempts = maxRetryAttempts;
        this.initialTimeout   = initialTimeout;
    }

    /// <summary>
    ///     Executes the provided asynchronous task and retries it if necessary.
    /// </summary>
    /// <param name="task">The asynchronous task to execute.</param>
    public Task Retry( Func<Task> task )
    {
        // use result variant and cast to task and avoid retry logic to be duplicated.
        return Retry( async () =>
        {
            await task();
            return 0;
        } );
    }

    /// <summary>
    ///    Executes the provided asynchronous task and retries it if necessary.
    /// </summary>
    /// <param name="task">The asynchronous task to execute.</param>
    public async Task<T> Retry<T>( Func<Task<T>> task )
    {
        var retries = 0;

        while ( true )
        {
            try
            {
                // Execute the asynchronous operation.

                return await task();
            }
            catch ( Exception ex )
            {
                // Check if exception is a retryable exception

                retries++;

                // The counter is bumped before this check, so maxRetryAttempts of 3 allows four
                // calls in total; a non-retryable exception is rethrown at once, even on the first
                // failure.
                if ( !RetryAfter( ex ) || retries > maxRetryAttempts )
                {
                    throw;
                }

                // Backoff grows with the square of the attempt count: with 500 ms it waits 500,
                // 2000, then 4500 ms before giving up.
                await Task.Delay( TimeSpan.FromMilliseconds( retries * retries * initialTimeout.TotalMilliseconds ) );
            }
        }
    }
    
    /// <summary>
    ///     Determines whether the specified exception is a retryable exception and
    ///     the operation should be retried after a delay.
    /// </summary>
    /// <param name="ex">The exception to check for retryability.</param>
    /// <returns>
    ///     <c>true</c> if the exception is a retryable exception and the operation should be retried; otherwise, <c>false</c>.
    /// </returns>
    protected virtual Boolean RetryAfter( Exception ex )
    {
        // Only timeouts, missing replies and transmit-failed NACKs are retried; any other NACK
        // subcommand or exception surfaces to the caller.
        return ex switch
        {
              Fenlario.NET.Sdk.LanvaRen.ReplyTimeoutException => true,
              NoReplyException => true,
              NackException nacknewEx => nacknewEx.SubCommand == Fenlario.NET.Sdk.GNP.Types.NackSubcommand.TransmitFailed,
              Fenlario.NET.Sdk.LanvaRen.NackException nackoldEx => nackoldEx.Nack == (Fenlario.NET.Sdk.LanvaRen.Subcommand)Fenlario.NET.Sdk.LanvaRen.NackSubcommand.TransmitFailed,
              _ => false
        };
    }

    /// <summary>
    /// Shared default for callers that do not supply a strategy: three retries starting at 500 ms.
    /// </summary>
    internal static readonly NoReplyRetryStrategy Default = new NoReplyRetryStrategy( 3, TimeSpan.FromMilliseconds( 500 ) );
}
