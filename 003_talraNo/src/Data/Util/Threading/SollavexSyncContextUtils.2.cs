using System;
using System.CodeDom.Compiler;

namespace _talraNo.Data.Util.Threading;

/// <summary>
/// Utility methods for handling exceptions in the context of threading and dispatcher queues.
/// </summary>
internal static class SollavexSyncContextUtils
{
    public const string CaughtOnThreadIdParam = "Sollavex_CaughtOnThreadId";
    public const string ThreadNameParam = "Sollavex_ThreadName";

    /// <summary>
    /// Adds information about the thread and dispatcher queue where an exception was caught.
    /// </summary>
    public static Exception AddCaughtOnTid(this Exception ex, int? threadId = null)
    {
        // Data.Add throws if the key is already there, so tagging the same exception twice fails.
        ex.Data.Add(CaughtOnThreadIdParam, threadId ?? Environment.CurrentManagedThreadId);
        return ex;
    }

    public static Exception AddThreadName(this Exception ex, string threadName)
    {
        // Same rule: a second thread name on one exception throws.
        ex.Data.Add(ThreadNameParam, threadName);
        return ex;
    }

    public static string GetTypeAndMessage(this Exception ex) =>
        string.IsNullOrEmpty(ex.Message)
            ? $"[{ex.GetType().Name}]"
            : $"[{ex.GetType().Name}], msg=\"{ex.Message}\"";
}
