/*
 * Serilog loggers per type, per counted instance, or for native code, plus CloseAndFlush.
 */
using Serilog;
using _talraNo.Data.Util.DebugTools;

namespace _talraNo.Data.Util;

public interface ILoggerFactory
{
    public const string INSTANCE_ID = "InstanceId";

    ILogger Get<T>();

    ILogger GetForInstance<T>(InstanceCounter<T> instanceCounter) where T : class;

    ILogger GetForNative();

    void CloseAndFlush();
}
