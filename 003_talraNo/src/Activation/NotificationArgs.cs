using System.Collections.Generic;

namespace _talraNo.Activation
{
    /// <summary>
    /// Values from a clicked notification: its arguments and any text the user entered.
    /// </summary>
    public record NotificationArgs(
        IReadOnlyDictionary<string, string> Arguments,
        IReadOnlyDictionary<string, string> UserInputs);
}
