/*
 * Custom entry point that keeps one running instance per registration key. The first process to
 * register starts the XAML application on its UI thread. Any later process hands its activation to
 * that instance and then exits.
 */
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.Windows.AppLifecycle;
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;


namespace _talraNo;


class Program
{
    /// <summary>
    /// The app instance registered for the main key, used to keep a single running instance
    /// </summary>
    public static AppInstance ApplicationSingleInstance =  AppInstance.FindOrRegisterForKey("3CXDMCC.BRIVOLIA.MAIN");

    [DllImport("Microsoft.ui.xaml.dll", EntryPoint = "XamlCheckProcessRequirements")]
    private static extern void XamlCheckProcessRequirements();

    [STAThread]
    static void Main(string[] args)
    {
        // Checks the XAML runtime requirements and sets up COM wrappers before any WinRT or XAML
        // object is created.
        XamlCheckProcessRequirements();
        WinRT.ComWrappersSupport.InitializeComWrappers();

        if (ApplicationSingleInstance.IsCurrent)
        {
            Application.Start(p =>
            {
                // Installs a dispatcher-backed synchronization context so awaited continuations
                // resume on the UI thread.
                var context = new DispatcherQueueSynchronizationContext(
                    DispatcherQueue.GetForCurrentThread());
                SynchronizationContext.SetSynchronizationContext(context);
                new App();
            });
        }
        else
        {
            // Blocks until the redirect finishes, because returning from Main ends this process.
            RedirectActivationAsync().Wait();
        }
    }

    private static async Task RedirectActivationAsync()
    {
        var args = AppInstance.GetCurrent().GetActivatedEventArgs();
        await (Program.ApplicationSingleInstance?.RedirectActivationToAsync(args));
    }
}
