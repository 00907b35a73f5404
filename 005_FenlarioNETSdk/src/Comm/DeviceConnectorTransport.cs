/*
 * Start launches the configured process and wraps its standard streams in a StreamSdkEndPort. It
 * then runs ReadLoop in the background, and ReadLoop publishes every event on
 * DeviceConnectorEvents. WriteAction chains writes onto one task, so actions go out one at a time
 * in call order. Start must run before WriteAction, because port is set only there. A read failure
 * ends the loop for good and raises FatalError once. Dispose kills the process if it is still
 * running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.Configuration;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.DeviceConnector.Protocol;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;
using Fenlario.NET.Sdk.ToolsAndHelpers;

namespace Fenlario.NET.Sdk.Comm;

/// <summary>
/// Starts the device-connector process named in the SDK configuration and talks to it over its
/// standard input and output: actions go in, events come out.
/// </summary>
internal sealed class DeviceConnectorTransport : ITransport
{
    private readonly DeviceConnectorConfiguration configuration;
    private readonly IFileSystem fileSystem;
    private readonly ILogger logger;
    private readonly Subject<EventBase> events = new();
    private Process process;
    private StreamSdkEndPort port;
    /// <summary>
    /// The tail of the write chain; each new write starts only after the previous one has finished.
    /// </summary>
    private Task writeQueue = Task.CompletedTask;
    private readonly object writeLock = new();

    public DeviceConnectorTransport(DeviceConnectorConfiguration configuration, IFileSystem fileSystem, ILogger logger)
    {
        this.configuration = configuration;
        this.fileSystem = fileSystem;
        this.logger = logger;
    }

    public event EventHandler FatalError;

    public IObservable<EventBase> DeviceConnectorEvents => events.AsObservable();

    public void Start()
    {
        if (string.IsNullOrWhiteSpace(configuration.Path))
            throw new DeviceConnectorException("No device connector is configured.");

        // A path next to the SDK's assembly is taken from there; any other is started as given.
        var localPath = fileSystem.GetPathRelativeToAssembly(configuration.Path);
        // Null arguments become an empty string.
        var startInfo = new ProcessStartInfo(File.Exists(localPath) ? localPath : configuration.Path, configuration.Arguments ?? string.Empty)
        {
            UseShellExecute = false,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            CreateNoWindow = true,
            WorkingDirectory = fileSystem.GetPathRelativeToAssembly(".")
        };
        try
        {
            process = Process.Start(startInfo);
        }
        catch (Exception e)
        {
            throw new DeviceConnectorException($"The device connector '{configuration.Path}' could not be started.", e);
        }
        port = new StreamSdkEndPort(process);
        // Not awaited; ReadLoop catches its own exceptions and reports them through FatalError.
        _ = Task.Run(ReadLoop);
    }

    private async Task ReadLoop()
    {
        try
        {
            while (true)
            {
                var evt = await port.Read();
                // Log events are written to the SDK log and still published to subscribers.
                if (evt is DeviceConnector.Protocol.Events.EventLog log)
                    logger.Write(log.ToString(), LogLevel.Debug, StackLayer.DeviceConnector);
                // Subscribers run on the read loop, so a slow handler delays the next read.
                events.OnNext(evt);
            }
        }
        catch (Exception e)
        {
            logger.Write($"The device connector stopped: {e.Message}", LogLevel.Error, StackLayer.NetLib);
            FatalError?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Writes are queued in order and not awaited.
    /// </summary>
    public void WriteAction(ActionBase action)
    {
        lock (writeLock)
        {
            // ContinueWith runs whatever the previous write's outcome was, and Unwrap makes the
            // tail the whole async write rather than just its start. Write errors are logged here,
            // so the chain never faults.
            writeQueue = writeQueue.ContinueWith(async _ =>
            {
                try
                {
                    await port.Write(action);
                }
                catch (Exception e)
                {
                    logger.Write($"Failed to write {action.Action} to the device connector: {e.Message}", LogLevel.Error, StackLayer.NetLib);
                }
            }).Unwrap();
        }
    }

    public void Dispose()
    {
        try
        {
            // The catch covers a process that can no longer be queried; when process is null, the
            // pattern is false and nothing is killed.
            if (process is { HasExited: false })
                process.Kill();
        }
        catch (InvalidOperationException)
        {
        }
        process?.Dispose();
    }
}
