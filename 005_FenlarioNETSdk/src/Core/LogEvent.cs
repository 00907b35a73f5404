/*
 * Immutable log line with severity and stack layer, stamped with local time when created. ToString
 * prints hours, minutes, seconds and milliseconds, then level, layer and message.
 */
using System;
using Fenlario.NET.Sdk.Core.Types;

namespace Fenlario.NET.Sdk.Core;

public class LogEvent
{
    public LogEvent(string message, LogLevel level, StackLayer layer)
    {
        Message = message;
        Level = level;
        Layer = layer;
        Time = DateTime.Now;
    }

    public string Message { get; }
    public LogLevel Level { get; }
    public StackLayer Layer { get; }
    public DateTime Time { get; }

    public override string ToString() => $"{Time:HH:mm:ss.fff} [{Level}] {Layer}: {Message}";
}
