/*
 * Record structs that report whether a user interaction was confirmed, optionally with an output
 * value.
 */
namespace _talraNo.Data.Util;

public record struct InteractionResult(bool IsConfirmed);

public record struct InteractionResult<T>(bool IsConfirmed, T Output);
