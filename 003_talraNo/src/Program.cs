/*
 * Entry point that keeps one main instance per key. The process that owns the key starts the XAML
 * application with a dispatcher-based synchronization context, and any other process forwards its
 * activation arguments to that instance and then returns.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using _talraNo.Data.Util.Threading;
using Microsoft.UI.Dispatching;
using Microsoft.Windows.AppLifecycle;

namespace _talraNo;

internal static class Program
{
    [DllImport("Microsoft.ui.xaml.dll", EntryPoint = "XamlCheckProcessRequirements")]
    private static extern void XamlCheckProcessRequirements();

    /// <summary>
    /// The static initializer runs before Main. It returns the instance that already owns the key,
    /// or registers this process as that instance.
    /// </summary>
    public static AppInstance ApplicationSingleInstance =
        AppInstance.FindOrRegisterForKey("3CXDMCC.BRIVOLIA.MAIN");

    [STAThread]
    private static void Main(string[] args)
    {
        XamlCheckProcessRequirements();
        WinRT.ComWrappersSupport.InitializeComWrappers();
        if (ApplicationSingleInstance.IsCurrent)
        {
            Microsoft.UI.Xaml.Application.Start(p =>
            {
                // The context is installed before App is constructed, so App's code runs with it
                // as the current context.
                SynchronizationContext.SetSynchronizationContext(
                    new SollavexDispatcherQueueSynchronizationContext(DispatcherQueue.GetForCurrentThread())
                );
                new App();
            });
        }
        else
        {
            // Main is synchronous, so it blocks here until the redirect finishes.
            RedirectActivationAsync().Wait();
        }
    }

    private static async Task RedirectActivationAsync()
    {
        var registered = false;
        try
        {
            // Notification registration happens only when supported. The registered flag makes the
            // finally block unregister only what this process registered.
            if (Microsoft.Windows.AppNotifications.AppNotificationManager.IsSupported())
            {
                Microsoft.Windows.AppNotifications.AppNotificationManager.Default.Register();
                registered = true;
            }
            var appActivationArguments = AppInstance.GetCurrent().GetActivatedEventArgs();
            if (appActivationArguments != null)
                await ApplicationSingleInstance?.RedirectActivationToAsync(appActivationArguments);
        }
        finally
        {
            if (registered)
                Microsoft.Windows.AppNotifications.AppNotificationManager.Default.Unregister();
        }
    }
}
