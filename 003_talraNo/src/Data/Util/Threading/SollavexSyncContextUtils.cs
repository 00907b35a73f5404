/*
 * Tags exceptions with the id and name of the thread they were caught on, storing them in
 * Exception.Data under fixed keys, and formats an exception's type name and message as one string.
 */
namespace _talraNo.Data.Util.Threading;

internal static class SollavexSyncContextUtils
{
    public const string CaughtOnThreadIdParam = "Sollavex_CaughtOnThreadId";
    public const string ThreadNameParam = "Sollavex_ThreadName";

    public static Exception AddCaughtOnTid(this Exception ex, int? threadId = null)
    {
        // The id defaults to the current thread; Data.Add throws ArgumentException if the key is
        // already present, so one exception can be tagged only once.
        ex.Data.Add(CaughtOnThreadIdParam, threadId ?? Environment.CurrentManagedThreadId);
        return ex;
    }

    public static Exception AddThreadName(this Exception ex, string threadName)
    {
        ex.Data.Add(ThreadNameParam, threadName);
        return ex;
    }

    public static string GetTypeAndMessage(this Exception ex)
    {
        // An InvalidOperationException with message "x" gives [InvalidOperationException],
        // msg="x".
        return string.IsNullOrEmpty(ex.Message)
            ? $"[{ex.GetType().Name}]"
            : $"[{ex.GetType().Name}], msg=\"{ex.Message}\"";
    }
}
