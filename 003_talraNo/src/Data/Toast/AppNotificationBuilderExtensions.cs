using Microsoft.Windows.AppNotifications.Builder;

namespace _talraNo.Data.Toast;

public static class AppNotificationBuilderExtensions
{
    /// <summary>
    /// The factory is called only when the condition is true, so it can rely on data the condition
    /// guarded.
    /// </summary>
    public static AppNotificationBuilder AddButtonIf(
        this AppNotificationBuilder builder,
        bool condition,
        Func<AppNotificationButton> buttonFactory)
    {
        ArgumentNullException.ThrowIfNull(builder);
        ArgumentNullException.ThrowIfNull(buttonFactory);

        if (condition)
        {
            builder.AddButton(buttonFactory());
        }

        return builder;
    }
}
