using System.Reactive.Disposables;
using System.Reactive.Linq;
using Destructurama;
using Serilog.Core;
using _talraNo.Data.Util.DebugTools;
using Serilog.Filters;
using Serilog;

namespace _talraNo.Data.Util;

public interface ILoggerFactory
{
    /// <summary>
    /// The property name under which the instance id is attached to log events.
    /// </summary>
    public const string INSTANCE_ID = "InstanceId";

    /// <summary>
    /// <para>
    /// Returns a logger which attaches "SourceContext"/T
    /// </para>
    /// <para>
    /// instanceCounters used inside should implement a simple interface (IInstanceId)
    /// so that the logger can also attach "InstanceId" of the host for identification
    /// specificity
    /// </para>
    /// </summary>
    ILogger Get<T>();

    /// <summary>
    /// Takes the counter directly, and T must be a class.
    /// </summary>
    ILogger GetForInstance<T>(InstanceCounter<T> instanceCounter) where T : class;

    ILogger GetForNative();

    /// <summary>
    /// Flushes buffered events. Call it at shutdown so that late log lines are not lost.
    /// </summary>
    void CloseAndFlush();
}
