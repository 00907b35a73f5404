using Destructurama;
using Serilog;
using Serilog.Core;
using Serilog.Events;

namespace _talraNo.Data.Util
{
    public sealed class LoggerConfigurator
    {
        /// <summary>
        /// Private constructor: the only instance is Instance.
        /// </summary>
        private LoggerConfigurator()
        {
            Logger = SetupSerilog();
        }

        public Logger Logger { get; }

        public bool Verbose
        {
            get => _logLevelSwitch.MinimumLevel is LogEventLevel.Verbose;
            // Turning Verbose off falls back to Fatal, not to a middle level.
            set => _logLevelSwitch.MinimumLevel = value ? LogEventLevel.Verbose : DEFAULT_LOG_LEVEL;
        }

        private Logger SetupSerilog()
        {
            // The log goes under the per-user local application data folder. The daily roll
            // inserts the date into the file name.
            var logPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "talraNo", "talraNo.log");

            return new LoggerConfiguration()
                   .Destructure.ByTransforming<DynamicData.Kernel.Optional<Telephony.LocConnection>>(static o =>
                       o.HasValue ? o.Value : string.Empty)
                   .Destructure
                   .UsingAttributes()
                   .MinimumLevel.ControlledBy(_logLevelSwitch)
                   .Enrich.FromLogContext()
                   .Enrich.WithThreadId()
                   .WriteTo.File(logPath,
                                 restrictedToMinimumLevel: LogEventLevel.Verbose,
                                 outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}|{ThreadId}|{SourceContext}] {InstanceId} {Message:lj}{NewLine}{Exception}",
                                 fileSizeLimitBytes: long.MaxValue,
                                 buffered: false,
                                 shared: false,
                                 flushToDiskInterval: default,
                                 rollingInterval: RollingInterval.Day,
                                 rollOnFileSizeLimit: false,
                                 retainedFileCountLimit: 7,
                                 encoding: System.Text.Encoding.UTF8,
                                 hooks: default,
                                 retainedFileTimeLimit: default)
                   .CreateLogger();
        }

        private const LogEventLevel DEFAULT_LOG_LEVEL = LogEventLevel.Fatal;
        /// <summary>
        /// This must be initialized before Instance, because the constructor reads it through
        /// SetupSerilog; static fields precede nothing here because this is an instance field set
        /// before the constructor body runs.
        /// </summary>
        private readonly LoggingLevelSwitch _logLevelSwitch = new(DEFAULT_LOG_LEVEL);

        public static readonly LoggerConfigurator Instance = new();
    }
}
