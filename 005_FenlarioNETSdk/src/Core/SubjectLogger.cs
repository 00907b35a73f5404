using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.Logging;

namespace Fenlario.NET.Sdk.Core;

/// <summary>
/// Publishes each log event at or above the minimum level to its Events observers.
/// </summary>
internal class SubjectLogger : ILogger, ILogSource
{
    private readonly LogLevel minLevel;
    private readonly Subject<LogEvent> events = new();

    public SubjectLogger(LogLevel minLevel)
    {
        this.minLevel = minLevel;
    }

    public IObservable<LogEvent> Events => events.AsObservable();

    public void Write(LogEvent logEvent)
    {
        if (logEvent.Level >= minLevel)
            events.OnNext(logEvent);
    }
}
