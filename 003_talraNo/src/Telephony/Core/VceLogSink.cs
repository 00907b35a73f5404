/*
 * Receives log messages from the native engine and writes them to the Serilog logger from
 * GetForNative, after mapping the engine log level to a Serilog level.
 */
using _talraNo.Data.Util;
using Serilog;
using Serilog.Events;
using Vce = _BRIVOLIA.Vce.Bindings;

namespace _talraNo.Telephony.Core;

public class VceLogSink : Vce.LogSink
{
    private readonly ILogger _logger;

    public VceLogSink(ILoggerFactory loggerFactory) : base()
    {
        _logger = loggerFactory.GetForNative();
    }

    public override void Write(LogLevel level, string message)
    {
        _logger.Write(ConvertLogLevel(level), message);
    }

    /// <summary>
    /// None maps to Verbose. Any other unmapped level throws, so Write throws back to the engine
    /// for it.
    /// </summary>
    private static LogEventLevel ConvertLogLevel(LogLevel level) => level switch
    {
        LogLevel.None => LogEventLevel.Verbose,
        LogLevel.Error => LogEventLevel.Error,
        LogLevel.Warning => LogEventLevel.Warning,
        LogLevel.Info => LogEventLevel.Information,
        LogLevel.Debug => LogEventLevel.Debug,
        _ => throw new ArgumentException($"Unknown level log {level}")
    };
}
