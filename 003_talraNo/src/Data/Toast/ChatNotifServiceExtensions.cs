using System.Globalization;
using System.Reactive.Linq;
using _talraNo.Activation;
using _talraNo.Data.Chats;

namespace _talraNo.Data.Toast;

/// <summary>
/// Reads the arguments of a clicked notification, and names the group a chat's toasts share.
/// </summary>
public static class ChatNotifServiceExtensions
{
    /// <summary>
    /// The value of the key in each click that carries it.
    /// </summary>
    public static IObservable<string> Extract(this IObservable<NotificationArgs> stream, string key) =>
        stream.Where(args => args.Arguments.ContainsKey(key)).Select(args => args.Arguments[key]);

    public static bool GetStrArg(this IReadOnlyDictionary<string, string> args, string key, out string value) =>
        args.TryGetValue(key, out value);

    public static bool GetIntArg(this IReadOnlyDictionary<string, string> args, string key, out int value)
    {
        value = 0;
        return args.TryGetValue(key, out var str) && int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
    }

    public static string GetGroupId(this ChatId chatId) => chatId.Value.ToString(CultureInfo.InvariantCulture);
}
