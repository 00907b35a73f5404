using Fenlario.NET.Sdk.Core;
using Fenlario.NET.Sdk.Core.Types;

namespace Fenlario.NET.Sdk.Logging;

/// <summary>
///     Provides utilities for creating and retrieving API loggers.
/// </summary>
public static class ApiLogger
{
    /// <summary>
    /// The minimum level is handed to the SubjectLogger.
    /// </summary>
    internal static Fenlario.NET.Sdk.Core.Types.ILogger Create( LogLevel minLevel )
    {
        return new SubjectLogger( minLevel );
    }

    /// <summary>
    ///     Gets the current logger instance associated with the provided API.
    /// </summary>
    /// <param name="api">The API object for which to retrieve the logger.</param>
    public static IApiLogger GetCurrentLogger( IApi api )
    {
        // Loggers are only reachable through the internal interface; any other IApi implementation
        // gets the silent logger.
        var apiInternal = api as IApiInternal;
        return apiInternal == null ? NullLogger : apiInternal.Logger;
    }

    /// <summary>
    ///     Represents an empty logger instance.
    /// </summary>
    public static readonly IApiLogger NullLogger = Logging.NullLogger.Instance;
}
