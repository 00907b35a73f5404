/*
 * Pairs an extension's status type with the message displayed for it.
 */
namespace _talraNo.Data.Extensions;

public record ExtensionStatus(ExtensionStatusType Type, IExtensionStatusMessage Message);
