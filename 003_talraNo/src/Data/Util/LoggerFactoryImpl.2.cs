/*
 * Builds one Serilog logger that writes to a daily-rolling file under the local application data
 * folder. It hands out loggers tagged with a source type or an instance id. A shared level switch
 * sets the minimum level: Fatal by default and Verbose while the VerboseLogging setting is on.
 * Each change reaches every logger that has been handed out. CloseAndFlush disposes the root
 * logger, which flushes the file.
 */
using _BRIVOLIA.Client.Util.Settings;
using System;
using _talraNo.Data.Settings;
using _talraNo.Data.Util.DebugTools;
using Destructurama;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using Serilog.Sinks.File;

namespace _talraNo.Data.Util;

public class LoggerFactoryImpl : ILoggerFactory
{
    private const LogEventLevel DEFAULT_LOG_LEVEL = LogEventLevel.Fatal;

    private readonly LoggingLevelSwitch _logLevelSwitch = new(DEFAULT_LOG_LEVEL);
    private readonly Logger _logger;

    public LoggerFactoryImpl(ISettingsService settingsService)
    {
        // This runs after the field initializers, so the level switch that SetupSerilog binds
        // already exists.
        _logger = SetupSerilog();

        settingsService.Get(SettingsRegistry.VerboseLogging).Subscribe((verbose) =>
        {
            _logLevelSwitch.MinimumLevel = verbose
                ? LogEventLevel.Verbose
                : DEFAULT_LOG_LEVEL;
        });
    }

    public void CloseAndFlush() => _logger.Dispose();

    public ILogger Get<T>()
    {
        return _logger.ForContext<T>();
    }

    public ILogger GetForInstance<T>(InstanceCounter<T> instanceCounter) where T : class
    {
        // Adds the InstanceId property, which the file output template prints after the source
        // context.
        return Get<T>().ForContext("InstanceId", instanceCounter.InstanceId);
    }

    public ILogger GetForNative()
    {
        return _logger;
    }

    private Logger SetupSerilog()
    {
        // Destructuring honours attributes such as LogMasked. The file rolls daily and seven files
        // are kept. A size limit of long.MaxValue leaves each file uncapped, and buffered events
        // are flushed every second.
        var logConfig = new LoggerConfiguration()
            .Destructure.UsingAttributes()
            .MinimumLevel.ControlledBy(_logLevelSwitch)
            .Enrich.FromLogContext()
            .Enrich.WithThreadId()
            .WriteTo.File(
                path: GetLogPath(),
                outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}|{ThreadId}|{SourceContext}] {InstanceId} {Message:lj}{NewLine}{Exception}",
                rollingInterval: RollingInterval.Day,
                fileSizeLimitBytes: long.MaxValue,
                retainedFileCountLimit: 7,
                encoding: System.Text.Encoding.UTF8,
                flushToDiskInterval: TimeSpan.FromSeconds(1)
            );

        return logConfig.CreateLogger();
    }

    private static string GetLogPath()
    {
        var appFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        return System.IO.Path.Combine(appFolder, "talraNo", "talraNo.log");
    }
}
