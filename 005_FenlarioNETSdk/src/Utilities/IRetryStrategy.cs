/*
 * Contract for running an async operation again under an implementer's policy, with or without a
 * result.
 */
using System;
using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.Utilities
{
    public interface IRetryStrategy
    {
        Task Retry(Func<Task> task);

        Task<T> Retry<T>(Func<Task<T>> task);
    }
}
