using System;
using Fenlario.NET.Sdk.Core;
using Fenlario.NET.Sdk.Core.Types;

namespace Fenlario.NET.Sdk.Logging;

/// <summary>
///     Provides extension methods for the <see cref="IApiLogger" /> interface.
/// </summary>
public static class IApiLoggerExtensions
{
    /// <summary>
    ///     Writes a log message with the specified log level and stack layer.
    /// </summary>
    /// <param name="logger">The <see cref="IApiLogger" /> instance.</param>
    /// <param name="message">The message to be logged.</param>
    /// <param name="level">The log level. Default is <see cref="LogLevel.Info" />.</param>
    /// <param name="layer">The stack layer. Default is <see cref="StackLayer.NetLib" />.</param>
    public static void Write( this IApiLogger logger, string message, LogLevel level = LogLevel.Info,
        StackLayer layer = StackLayer.NetLib )
    {
        // The layer tags which part of the stack produced the message.
        logger.Write( new LogEvent( message, level, layer ) );
    }

    /// <summary>
    ///     Writes an exception to the log using the specified logger and stack layer.
    /// </summary>
    /// <param name="logger">The logger to use for writing the exception.</param>
    /// <param name="ex">The exception to write.</param>
    /// <param name="layer">The stack layer to associate with the exception.</param>
    public static void WriteException( this IApiLogger logger, Exception ex, StackLayer layer = StackLayer.NetLib )
    {
        // ToString includes the exception type, message and stack trace, not only the message.
        logger.Write( new LogEvent( ex.ToString(), LogLevel.Error, layer ) );
    }

    /// <summary>
    ///     Logs an informational message.
    /// </summary>
    /// <param name="logger">The logger instance.</param>
    /// <param name="message">The message to log.</param>
    public static void Info( this IApiLogger logger, string message )
    {
        // Uses the Write defaults: Info level on the NetLib layer.
        logger.Write( message );
    }

    /// <summary>
    ///     Logs an error message using the provided <see cref="IApiLogger" /> instance.
    /// </summary>
    /// <param name="logger">The <see cref="IApiLogger" /> instance used for logging.</param>
    /// <param name="message">The error message to be logged.</param>
    public static void Error( this IApiLogger logger, string message )
    {
        // Logged on the NetLib layer, as with the other helpers that take no layer.
        logger.Write( message, LogLevel.Error );
    }

    /// <summary>
    ///     Logs an error message with the specified exception and message.
    /// </summary>
    /// <param name="logger">The logger instance.</param>
    /// <param name="ex">The exception to be logged.</param>
    /// <param name="message">The error message to be logged.</param>
    public static void Error( this IApiLogger logger, Exception ex, string message )
    {
        // Message first, then the exception's full text on a new line, logged at Error level.
        logger.Write( $"{message}{Environment.NewLine}{ex}", LogLevel.Error );
    }
}
