/*
 * Logs a command's outcome from its Result. A failure is written at Error with its exception, and
 * a success at Debug, each naming the command and its parameter.
 */
using System;
using Serilog;

namespace _talraNo.Data.Util;

public static class LoggerExtensions
{
    public static void LogCmdResult<TValue, TParam>(this ILogger logger, TParam commandParam, Result<TValue> result, string commandName = "Command", bool logValue = false)
    {
        result
            .OnError((Exception err) =>
                logger.Error(
                    err,
                    "{CommandName} with param {CommandParam} - failed",
                    commandName,
                    commandParam)
            )
            .OnSuccess(value =>
            {
                // The result value is rendered only when logValue is true. By default only the
                // command name and parameter appear.
                if (logValue)
                {
                    logger.Debug(
                        "{CommandName} with param {CommandParam} - succeeded, value = {ResultValue}",
                        commandName,
                        commandParam,
                        value);
                }

                else
                {
                    logger.Debug(
                        "{CommandName} with param {CommandParam} - succeeded",
                        commandName,
                        commandParam);
                }
            });
    }
}
