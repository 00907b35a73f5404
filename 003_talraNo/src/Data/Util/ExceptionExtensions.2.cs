namespace _talraNo.Data.Util
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Sequentially examines <see cref="Exception.InnerException"/> for a specified type
        /// </summary>
        /// <returns>Found exception if any, otherwise null.</returns>
        public static TException? GetCause<TException>(this Exception exception)
            where TException : Exception
        {
            // Checks the given exception itself first, then walks the InnerException chain.
            // AggregateException siblings beyond InnerException are not searched.
            while (true)
            {
                if (exception is TException found)
                {
                    return found;
                }

                if (exception.InnerException is null)
                {
                    return default;
                }

                exception = exception.InnerException;
            }
        }
    }
}
#nullable restore
