/*
 * Retries an operation only when it fails with a reply timeout, no reply, or a TransmitFailed
 * nack; any other exception is rethrown at once. The delay before retry n is n² times
 * initialTimeout, so the default gives 500, 2000 and 4500 ms over up to four attempts.
 */
using Fenlario.NET.Sdk.GNP.Types;
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.GNP
{

    internal class NoReplyRetryStrategy : Utilities.IRetryStrategy
    {
        internal static readonly NoReplyRetryStrategy Default = new(3, TimeSpan.FromMilliseconds(500));

        private readonly int maxRetryAttempts;
        private readonly TimeSpan initialTimeout;

        public NoReplyRetryStrategy(int maxRetryAttempts, TimeSpan initialTimeout)
        {
            this.maxRetryAttempts = maxRetryAttempts;
            this.initialTimeout = initialTimeout;
        }

        /// <summary>
        /// Wraps the untyped task so it returns 0 and can share the generic retry loop.
        /// </summary>
        public Task Retry(Func<Task> task)
        {
            return Retry(async () =>
            {
                await task();
                return 0;
            });
        }

        public async Task<T> Retry<T>(Func<Task<T>> task)
        {
            var retries = 0;

            while (true)
            {
                try
                {
                    return await task();
                }
                catch (Exception ex)
                {
                    retries++;
                    // retries counts failures; with 3 allowed, the fourth failure gives 4 and
                    // rethrows, and throw keeps the original stack trace.
                    if (!RetryAfter(ex) || retries > maxRetryAttempts) throw;

                    await Task.Delay(TimeSpan.FromMilliseconds(retries * retries * initialTimeout.TotalMilliseconds));
                }
            }
        }

        /// <summary>
        /// The same policy as an Rx retry handler: each failure maps to a timer after the back-off
        /// delay, or to an error that ends the retrying.
        /// </summary>
        public Func<IObservable<Exception>, IObservable<long>> Strategy()
        {
            return attempts => attempts.SelectMany((ex, counter) =>
            {
                if (!RetryAfter(ex))
                {
                    return Observable.Throw<long>(ex);
                }

                // The zero-based counter plus one matches the retries count in the task loop.
                var count = counter + 1;
                if (count > maxRetryAttempts) return Observable.Throw<long>(ex);
                return Observable.Timer(TimeSpan.FromMilliseconds(count * count * initialTimeout.TotalMilliseconds));
            });
        }

        /// <summary>
        /// Two distinct nack exception types are checked, and only their TransmitFailed variants
        /// are retried.
        /// </summary>
        private static bool RetryAfter(Exception ex) => ex switch
        {
            LanvaRen.ReplyTimeoutException _ => true,
            NoReplyException _ => true,
            NackException nack => nack.SubCommand == GNP.Types.NackSubcommand.TransmitFailed,
            LanvaRen.NackException nack => nack.Nack == LanvaRen.NackSubcommand.TransmitFailed,
            _ => false,
        };

    }
}
