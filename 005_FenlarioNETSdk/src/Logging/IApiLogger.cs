using Fenlario.NET.Sdk.Core;

namespace Fenlario.NET.Sdk.Logging;

/// <summary>
/// Provides methods for logging API events.
/// </summary>
public interface IApiLogger
{
    /// <summary>
    /// Writes a log event with the specified log event.
    /// </summary>
    void Write( LogEvent logEvent );
}
