/*
 * Immutable record pairing an ExtensionStatusType with a message, compared by value.
 */
namespace _talraNo.Data.Extensions;

public record ExtensionStatus(ExtensionStatusType Type, string Message);
