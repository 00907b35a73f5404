/*
 * Decorates another transport, appending each incoming event and outgoing action to a log file as
 * an indented camelCase JSON record with its direction and local time of day. Incoming events are
 * captured by a subscription made in the constructor, and outgoing actions are captured in
 * WriteAction before they are forwarded. Nothing is written until Start has resolved the log path,
 * and only while logging is enabled. Errors while logging are caught and reported through the
 * logger, so they never reach the transport's callers.
 */
using System;
using System.Reactive.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.Configuration;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;
using Fenlario.NET.Sdk.ToolsAndHelpers;

namespace Fenlario.NET.Sdk.Logging;

/// <summary>
/// Device connector transport. Logs received and sent messages to file.
/// </summary>
internal sealed class LoggingTransport : ITransport, IDisposable
{
    private string? logPath;
    public event EventHandler? FatalError;

    /// <summary>
    /// Static, so appends from every LoggingTransport in the process are serialized, including
    /// instances that share one log file.
    /// </summary>
    private static readonly object FileLock = new object();

    private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
    {
        WriteIndented = true,
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase
    };

    private readonly TransportLoggingConfiguration configuration;
    private readonly ITransport transport;
    private readonly ILogger logger;
    private readonly IFileSystem fileSystem;
    private readonly IDisposable subscription;

    public LoggingTransport(
        TransportLoggingConfiguration configuration,
        ITransport transport,
        ILogger logger,
        IFileSystem fileSystem)
    {
        this.configuration = configuration;
        this.transport = transport;
        this.logger = logger;
        this.fileSystem = fileSystem;
        // Events are observed from construction on, but they are dropped until Start sets logPath,
        // because DoLog needs it.
        this.subscription = transport.DeviceConnectorEvents.Subscribe(m => TryWriteLog("in", m));
        transport.FatalError += Transport_FatalError;
    }

    private void Transport_FatalError(object? sender, EventArgs e)
    {
        FatalError?.Invoke(this, EventArgs.Empty);
    }

    public IObservable<EventBase> DeviceConnectorEvents => transport.DeviceConnectorEvents;

    public void Start()
    {
        ConfigureLogging();

        transport.Start();
    }

    private void ConfigureLogging()
    {
        logPath = configuration.LogPath;
        // An empty or whitespace LogPath falls back to "transport.log"; either value is then
        // resolved through GetPathRelativeToAssembly.
        if (string.IsNullOrWhiteSpace(logPath))
        {
            logPath = "transport.log";
        }

        logPath = fileSystem.GetPathRelativeToAssembly(logPath);

        logger.Write($"Transport logs will be written to {logPath}", LogLevel.Debug, StackLayer.NetLib);
    }

    public void WriteAction(ActionBase action)
    {
        // The action is logged before it is forwarded; because TryWriteLog catches its own errors,
        // the action is still sent if logging fails.
        TryWriteLog("out", action);
        transport.WriteAction(action);
    }

    private void TryWriteLog<T>(string direction, T message)
    {
        // Declared outside the try so the error report can include the JSON built so far; it stays
        // empty when serialization itself throws.
        var json = string.Empty;
        try
        {
            if (!DoLog)
            {
                return; // logging disabled or not configured
            }

            var obj = new
            {
                direction,
                message = GetJsonMessage(message),
                time = DateTime.Now.ToString("HH:mm:ss.fff")
            };

            json = JsonSerializer.Serialize(obj, JsonOptions);
            // A newline after each record keeps the records apart in the file.
            json += Environment.NewLine;

            lock (FileLock)
            {
                fileSystem.AppendAllText(logPath!, json);
            }
        }
        catch (Exception e)
        {
            var writeErrDetails = new StringBuilder();
            writeErrDetails.AppendLine("Failed to write transport log:");
            writeErrDetails.AppendLine(json);
            writeErrDetails.AppendLine(e.ToString());
            logger.Write(writeErrDetails.ToString(), LogLevel.Error, StackLayer.NetLib);
        }
    }

    private JsonNode? GetJsonMessage<T>(T message)
    {
        // Serializing by runtime type includes the properties of derived event and action classes,
        // and parsing back to a JsonNode nests the message as an object rather than an escaped
        // string. A null message throws here and is reported by the caller's catch.
        var json = JsonSerializer.Serialize(message, message!.GetType(), JsonOptions);
        return JsonNode.Parse(json);
    }

    public void Dispose()
    {
        // Logging of incoming events and forwarding of fatal errors stop before the wrapped
        // transport is disposed.
        subscription.Dispose();
        transport.FatalError -= Transport_FatalError;
        transport.Dispose();
    }

    private bool DoLog => configuration.Enabled && this.logPath != null;
}
