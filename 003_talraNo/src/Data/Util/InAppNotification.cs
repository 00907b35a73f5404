using System.Reactive.Linq;
using CommunityToolkit.WinUI.Behaviors;

namespace _talraNo.Data.Util
{
    public static class InAppNotification
    {
        public static IDisposable RegisterInAppNotificationHandler(this IObservable<string> errorMessageStream,
                                                                   StackedNotificationsBehavior notificationQueue,
                                                                   ISchedulerProvider schedulerProvider)
        {
            // Delegates with no success messages.
            return RegisterInAppNotificationHandler(errorMessageStream, Observable.Empty<string>(), notificationQueue, schedulerProvider);
        }

        public static IDisposable RegisterInAppNotificationHandler(this IObservable<string> errorMessageStream,
                                                                   IObservable<string> successMessageStream,
                                                                   StackedNotificationsBehavior notificationQueue,
                                                                   ISchedulerProvider schedulerProvider)
        {
            // Errors stay on screen for 5 s and successes for 2 s. Both are merged and then shown
            // on the main scheduler, because the notification control belongs to the UI thread.
            // Disposing the result stops both streams.
            return errorMessageStream
                   .Select(errorText => new Notification
                   {
                       Message = errorText,
                       Severity = Microsoft.UI.Xaml.Controls.InfoBarSeverity.Error,
                       Duration = TimeSpan.FromSeconds(5)
                   })
                   .Merge(successMessageStream
                               .Select(notificationText => new Notification
                               {
                                   Message = notificationText,
                                   Severity = Microsoft.UI.Xaml.Controls.InfoBarSeverity.Success,
                                   Duration = TimeSpan.FromSeconds(2)
                               }))
                   .ObserveOn(schedulerProvider.Main)
                   .Subscribe(notification => notificationQueue.Show(notification));
        }
    }
}
