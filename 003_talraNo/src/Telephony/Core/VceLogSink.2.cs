/*
 * Receives log messages from the native Vce layer and writes them to the Serilog logger the
 * factory provides for native output. The native level is translated into the matching Serilog
 * level first.
 */
using _talraNo.Data.Util;
using Serilog;
using Vce.Bindings;
using LogLevel = Vce.Bindings.LogSink.LogLevel;

namespace _talraNo.Telephony.Core;

public class VceLogSink : LogSink
{
    readonly ILogger _logger;

    public VceLogSink(ILoggerFactory loggerFactory)
    {
        _logger = loggerFactory.GetForNative();
    }

    public override void Write(LogLevel level, string message) => _logger.Write(ConvertLogLevel(level), message);

    /// <summary>
    /// The five native levels map one-to-one. Any other value throws ArgumentException, so Write
    /// fails instead of logging that message.
    /// </summary>
    static Serilog.Events.LogEventLevel ConvertLogLevel(LogLevel level) => level switch
    {
        LogLevel.Verbose => Serilog.Events.LogEventLevel.Verbose,
        LogLevel.Debug   => Serilog.Events.LogEventLevel.Debug,
        LogLevel.Info    => Serilog.Events.LogEventLevel.Information,
        LogLevel.Warning => Serilog.Events.LogEventLevel.Warning,
        LogLevel.Error   => Serilog.Events.LogEventLevel.Error,
        _                => throw new ArgumentException($"Unknown level log {level}")
    };
}
