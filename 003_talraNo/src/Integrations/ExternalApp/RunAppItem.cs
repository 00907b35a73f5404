/*
 * Immutable record holding an app path, its parameters, a name and a number.
 */
namespace _talraNo.Integrations.ExternalApp;

public record RunAppItem(
    string AppPath,
    string AppParameters,
    string Name,
    string Number
);
