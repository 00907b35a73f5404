/*
 * Logger extensions that log the outcome of a command or operation result: failures at Error with
 * the error object, and successes at Debug with the command name and parameter. The three
 * overloads differ only in the result type and in whether a success value exists to log.
 */
using Serilog;
using _talraNo.Data.Util.Wrappers;

namespace _talraNo.Data.Util;

public static class LoggerExtensions
{
    public static void LogCmdResult<TValue, TParam>(this ILogger logger,
        TParam commandParam,
        Result<TValue> result, string commandName = "Command", bool logValue = false) {
        // The failure handler and the success handler are chained on the same result, and each
        // handler logs one event.
        result
            .OnError(err => { logger.Error(err, "{CommandName} with param {CommandParam} - failed", commandName, commandParam); })
            .OnSuccess(value =>
            {
                // The value is logged only when logValue is true; otherwise the success line
                // leaves it out.
                if (logValue)
                    logger.Debug("{CommandName} with param {CommandParam} - succeeded, value = {ResultValue}",
                        commandName, commandParam, value);
                else
                    logger.Debug("{CommandName} with param {CommandParam} - succeeded",
                        commandName, commandParam);
            });
    }

    public static void LogOperationResult<TValue, TParam>(this ILogger logger,
        TParam commandParam,
        OperationResult<TValue> result, string commandName = "Operation", bool logValue = false) {
        // This is the same pattern for OperationResult<TValue>, which uses OnFailure in place of
        // OnError.
        result
            .OnFailure(err => { logger.Error(err, "{CommandName} with param {CommandParam} - failed", commandName, commandParam); })
            .OnSuccess(value =>
            {
                if (logValue)
                    logger.Debug("{CommandName} with param {CommandParam} - succeeded, value = {ResultValue}",
                        commandName, commandParam, value);
                else
                    logger.Debug("{CommandName} with param {CommandParam} - succeeded",
                        commandName, commandParam);
            });
    }

    public static void LogOperationResult<TParam>(this ILogger logger,
        TParam commandParam,
        OperationResult result, string commandName = "Operation") {
        // A result without a value has no logValue option, so only the name and parameter are
        // logged on success.
        result
            .OnFailure(err => { logger.Error(err, "{CommandName} with param {CommandParam} - failed", commandName, commandParam); })
            .OnSuccess(() => { logger.Debug("{CommandName} with param {CommandParam} - succeeded", commandName, commandParam); });
    }
}
