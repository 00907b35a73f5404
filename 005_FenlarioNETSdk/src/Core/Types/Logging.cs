using System;

namespace Fenlario.NET.Sdk.Core.Types;

public enum LogLevel
{
    Debug,
    Info,
    Warning,
    Error
}

/// <summary>
/// The part of the stack a log line comes from.
/// </summary>
public enum StackLayer
{
    NetLib,
    DeviceConnector
}

/// <summary>
/// The SDK's internal logger.
/// </summary>
internal interface ILogger : Logging.IApiLogger
{
    void Write(string message, LogLevel level = LogLevel.Info, StackLayer layer = StackLayer.NetLib)
        => Logging.IApiLoggerExtensions.Write(this, message, level, layer);

    void WriteException(Exception ex, StackLayer layer = StackLayer.NetLib)
        => Logging.IApiLoggerExtensions.WriteException(this, ex, layer);

    void Info(string message) => Logging.IApiLoggerExtensions.Info(this, message);

    void Error(string message) => Logging.IApiLoggerExtensions.Error(this, message);

    void Error(Exception ex, string message) => Logging.IApiLoggerExtensions.Error(this, ex, message);
}
