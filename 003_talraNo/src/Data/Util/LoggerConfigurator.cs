/*
 * Holds the single process-wide Serilog logger, which writes to a daily rolling file under
 * LocalApplicationData. A LoggingLevelSwitch controls the minimum level, so toggling Verbose
 * changes output at runtime without rebuilding the logger. The switch is a field initializer and
 * therefore exists before the constructor calls SetupSerilog.
 */
using Destructurama;
using DynamicData.Kernel;
using Serilog.Core;
using Serilog.Events;
using _talraNo.Telephony;
using Serilog.Configuration;
using System.Text;
namespace _talraNo.Data.Util;

public sealed class LoggerConfigurator
{
    /// <summary>
    /// Until Verbose is turned on, only Fatal events are written.
    /// </summary>
    private const LogEventLevel DEFAULT_LOG_LEVEL = LogEventLevel.Fatal;
    public static readonly LoggerConfigurator Instance = new();
    private readonly LoggingLevelSwitch _logLevelSwitch = new(DEFAULT_LOG_LEVEL);

    private LoggerConfigurator() {
        Logger = SetupSerilog();
    }

    public Logger Logger { get; }

    public bool Verbose {
        get => _logLevelSwitch.MinimumLevel == LogEventLevel.Verbose;
        // Setting false returns straight to Fatal, not to any level in between.
        set => _logLevelSwitch.MinimumLevel = value ? LogEventLevel.Verbose : DEFAULT_LOG_LEVEL;
    }

    private Logger SetupSerilog() {
        var logPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "talraNo", "talraNo.log");
        return new LoggerConfiguration()
            .Destructure.ByTransforming<Optional<LocConnection>>(o => o.HasValue ? o.Value! : string.Empty)
            .Destructure.UsingAttributes()
            .MinimumLevel.ControlledBy(_logLevelSwitch)
            .Enrich.FromLogContext()
            .Enrich.WithThreadId()
            .WriteTo.File(path: logPath,
                LogEventLevel.Verbose,
                outputTemplate:
                "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}|{ThreadId}|{SourceContext}] {InstanceId} {Message:lj}{NewLine}{Exception}",
                fileSizeLimitBytes: long.MaxValue,
                rollingInterval: RollingInterval.Day,
                rollOnFileSizeLimit: false,
                encoding: Encoding.UTF8,
                retainedFileCountLimit: 7)
            .CreateLogger();
    }
}
