/*
 * Walks the InnerException chain, starting with the exception itself, and returns the first one
 * that is a TException, or null when none matches.
 */
namespace _talraNo.Data.Util;

public static class ExceptionExtensions
{
    public static TException? GetCause<TException>(this Exception exception)
        where TException : Exception
    {
        while (true)
        {
            if (exception is TException castedException)
            {
                return castedException;
            }

            if (exception.InnerException == null)
            {
                return null;
            }

            exception = exception.InnerException;
        }
    }
}
