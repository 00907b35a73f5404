/*
 * Exposes log events as an observable stream that subscribers can watch.
 */
using Fenlario.NET.Sdk.Core;
using System;

namespace Fenlario.NET.Sdk.Logging;

public interface ILogSource
{
    IObservable<LogEvent> Events { get; }
}
