/*
 * Hands out Serilog loggers tied to the shared LoggerConfigurator logger. The VerboseLogging
 * setting is subscribed to in the constructor, so each setting change flips the verbosity of that
 * shared logger.
 */
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Settings;
using _talraNo.Data.Util.DebugTools;

namespace _talraNo.Data.Util;

public class LoggerFactoryImpl : ILoggerFactory
{
    private readonly Serilog.Core.Logger _logger;

    public LoggerFactoryImpl(ISettingsService settingsService) {
        _logger = LoggerConfigurator.Instance.Logger;

        settingsService.Get(SettingsRegistry.VerboseLogging)
            .Subscribe(verbose => { LoggerConfigurator.Instance.Verbose = verbose; });
    }

    public void CloseAndFlush() {
        // This disposes the shared singleton logger, which flushes and closes the file sink for
        // every ILogger this factory has handed out.
        _logger.Dispose();
    }

    public ILogger Get<T>() {
        return _logger.ForContext<T>();
    }

    public ILogger GetForInstance<T>(InstanceCounter<T> instanceCounter) where T: class
    {
        // The output template prints the InstanceId property, so each logger line shows which
        // instance wrote it.
        return Get<T>().ForContext("InstanceId", instanceCounter.InstanceId);
    }

    public ILogger GetForNative()
    {
        return _logger;
    }
}
